// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

[Serializable]
public class UnityEvent
{
	private readonly List<UnityAction> m_Calls = new List<UnityAction>();

	public void AddListener(UnityAction call) => m_Calls.Add(call);
	public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
	public void RemoveAllListeners() => m_Calls.Clear();
	/// <summary>
	/// Runs listeners added by code only, without Unity's inspector-set persistent calls.
	/// </summary>
	public void Invoke()
	{
		foreach (UnityAction c in m_Calls.ToArray())
			c();
	}
}
