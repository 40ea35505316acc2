using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using GameServerStub;
using Libra.Runtime.MVC;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Starts the game as the Player does: MainEntry on a fresh engine, against its own server stand-in
/// on a free loopback port, with a fresh player data folder.
/// </summary>
public static class TestGame
{
	public static GameServer Server;
	public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "pixel-tests-" + Environment.ProcessId);

	static TestGame()
	{
		Environment.SetEnvironmentVariable("PIXEL_DATA_PATH", DataPath);
	}

	public static void Start(bool tutorials = false, Action prepare = null)
	{
		if (Server != null)
			Server.Stop();
		EngineLoop.Reset();
		SocketProtobufManager.Reset();
		SingletonBase<GameModel>.ResetIns();
		SingletonBase<LoginModel>.ResetIns();
		SingletonBase<UserModel>.ResetIns();
		SingletonBase<MoleModel>.ResetIns();
		SingletonBase<PixelTutorialManager>.ResetIns();
		ClearStatic(typeof(PixelRoot), "s_Instance");
		// Listeners of modules that a test left open.
		ClearStatic(typeof(ModuleManager), "s_Listeners");
		ClearStatic(typeof(PixelUtil), "k_CurrPicProfileDic");
		ClearStatic(typeof(PixelUtil), "k_CurrPicDataDic");
		if (Directory.Exists(DataPath))
			Directory.Delete(DataPath, true);
		Directory.CreateDirectory(DataPath);
		if (!tutorials)
		{
			foreach (PixelTutorialType type in Enum.GetValues(typeof(PixelTutorialType)))
				PlayerPrefs.SetInt("Tutorial_" + type, 1);
		}
		if (prepare != null)
			prepare();
		Server = new GameServer();
		Environment.SetEnvironmentVariable("PIXEL_PORT", Server.Start(0).ToString());
		new GameObject("MainEntry").AddComponent<MainEntry>();
		Until(() => GameModel.Ins.pictureDataList != null && GameModel.Ins.pictureDataList.Count > 0 && !LoadingShown());
	}

	public static void ClearStatic(Type type, string name)
	{
		FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static);
		object value = field.GetValue(null);
		if (value is IDictionary dic)
			dic.Clear();
		else if (value != null && !(value is PixelRoot))
			value.GetType().GetMethod("Clear").Invoke(value, null);
		else
			field.SetValue(null, null);
	}

	public static bool LoadingShown()
	{
		return GameObject.Find("UIStage/Canvas(Clone)/LoadingItem(Clone)") != null;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineLoop.Step();
			Thread.Sleep(1);
		}
	}

	/// <summary>
	/// Runs frames until the condition holds (at most ten seconds), and a few more so that
	/// replies to it settle.
	/// </summary>
	public static void Until(Func<bool> done)
	{
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < 10000)
			Frames(1);
		if (!done())
			throw new TimeoutException("condition not met");
		Frames(3);
	}

	/// <summary>
	/// Waits for replies: until no loading view is shown and the pushes after it had time to arrive.
	/// </summary>
	public static void Settle()
	{
		Frames(2);
		Until(() => !LoadingShown());
		for (int i = 0; i < 10; i++)
		{
			Thread.Sleep(5);
			EngineLoop.Step();
		}
	}

	/// <summary>
	/// The object at the path from an active root, active or not.
	/// </summary>
	public static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
		Transform t = root == null || slash < 0 ? root?.transform : root.transform.Find(path.Substring(slash + 1).TrimEnd('/'));
		GameObject go = t == null ? null : t.gameObject;
		if (go == null)
			throw new InvalidOperationException("not found: " + path);
		return go;
	}

	public static void Click(string path)
	{
		ExecuteEvents.ExecuteHierarchy(Find(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		Frames(1);
	}

	public static string Ui(string path)
	{
		return "UIStage/Canvas(Clone)/" + path;
	}

	public static bool Shown(string path)
	{
		GameObject go = GameObject.Find(path);
		return go != null && go.transform.localScale != Vector3.zero;
	}
}
