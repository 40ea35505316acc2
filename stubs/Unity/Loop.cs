// Stand-in for the Unity engine: the frame loop (EngineLoop, driven by the Player), Time and coroutines.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine;

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
	internal float m_Seconds;
	public WaitForSeconds(float seconds) { m_Seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public sealed class Coroutine : YieldInstruction
{
	internal MonoBehaviour m_Owner;
	internal IEnumerator m_Root;
	internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
	internal object m_Wait;
	internal int m_Frame;
	internal double m_Until;
	internal bool m_Done;
}

public static class Time
{
	internal static double s_Time;

	public static float time => (float)s_Time;
	public static float deltaTime { get; internal set; }
	public static int frameCount { get; internal set; }
}

public static class EngineLoop
{
	internal static readonly List<Coroutine> s_Cos = new List<Coroutine>();

	// One frame: Start (once), Update, coroutines, LateUpdate, end-of-frame coroutines, pending Destroy.
	public static void Step(float deltaTime = 1f / 30f)
	{
		Time.s_Time += deltaTime;
		Time.deltaTime = deltaTime;
		Time.frameCount++;
		MonoBehaviour[] mbs = Engine.s_Live.ToArray();
		foreach (MonoBehaviour m in mbs)
		{
			if (!m.m_Started && m.isActiveAndEnabled)
			{
				m.m_Started = true;
				Engine.Call(m, "Start");
			}
		}
		Each(mbs, "Update");
		Resume(false);
		Each(mbs, "LateUpdate");
		Resume(true);
		s_Cos.RemoveAll(c => c.m_Done);
		Engine.DestroyPending();
		Input.EndFrame();
	}

	// Destroys every object (DontDestroyOnLoad ones too) and clears coroutines, time, input and caches.
	public static void Reset()
	{
		Engine.Reset();
		s_Cos.Clear();
		Time.s_Time = 0;
		Time.deltaTime = 0;
		Time.frameCount = 0;
		Input.Reset();
		Resources.s_Cache.Clear();
		PlayerPrefs.s_Data = null;
		Random.InitState(0);
		EventSystem.current.pointerOverUI = false;
	}

	private static void Each(MonoBehaviour[] mbs, string msg)
	{
		foreach (MonoBehaviour m in mbs)
		{
			if (m.m_Started && m.isActiveAndEnabled)
				Engine.Call(m, msg);
		}
	}

	private static void Resume(bool endOfFrame)
	{
		foreach (Coroutine c in s_Cos.ToArray())
		{
			if (c.m_Done || (c.m_Wait is WaitForEndOfFrame) != endOfFrame)
				continue;
			if (c.m_Owner == null || !c.m_Owner.gameObject.activeInHierarchy)
				c.m_Done = true;
			else if (endOfFrame || (c.m_Wait is Coroutine w ? w.m_Done
				: c.m_Wait is WaitForSeconds ? Time.s_Time + 1e-5 >= c.m_Until : Time.frameCount > c.m_Frame))
				Run(c);
		}
	}

	// Runs a coroutine to its next yield; a yielded IEnumerator runs nested at once.
	internal static void Run(Coroutine c)
	{
		while (!c.m_Done && c.m_Stack.Count > 0)
		{
			IEnumerator e = c.m_Stack.Peek();
			bool more;
			try
			{
				more = e.MoveNext();
			}
			catch (System.Exception ex)
			{
				Debug.LogException(ex);
				c.m_Done = true;
				return;
			}
			if (c.m_Done)
				return;
			if (!more)
			{
				c.m_Stack.Pop();
				continue;
			}
			object y = e.Current;
			if (y is IEnumerator n)
			{
				c.m_Stack.Push(n);
				continue;
			}
			c.m_Wait = y;
			c.m_Frame = Time.frameCount;
			if (y is WaitForSeconds ws)
				c.m_Until = Time.s_Time + ws.m_Seconds;
			return;
		}
		c.m_Done = true;
		foreach (Coroutine w in s_Cos.ToArray())
		{
			if (w.m_Wait == c && !w.m_Done)
				Run(w);
		}
	}
}
