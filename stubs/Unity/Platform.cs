// Stand-in for the Unity engine: Screen, Application, Input (set by the Player), PlayerPrefs (a file), Debug, Handheld.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class Screen
{
	private static int s_W, s_H;

	public static int width { get { Init(); return s_W; } }
	public static int height { get { Init(); return s_H; } }

	public static void SetResolution(int width, int height, bool fullscreen)
	{
		s_W = width;
		s_H = height;
	}

	// PIXEL_SCREEN, e.g. "1280x720".
	private static void Init()
	{
		if (s_W > 0)
			return;
		string[] p = (Environment.GetEnvironmentVariable("PIXEL_SCREEN") ?? "1280x720").Split('x');
		s_W = int.Parse(p[0]);
		s_H = int.Parse(p[1]);
	}
}

public static class Application
{
	/// <summary>
	/// Always false in this stub, unlike Unity, which gives true on phones and tablets.
	/// </summary>
	public static bool isMobilePlatform => false;

	// PIXEL_DATA_PATH, else <current dir>/data; created on use.
	public static string persistentDataPath
	{
		get
		{
			string p = (Environment.GetEnvironmentVariable("PIXEL_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data")).TrimEnd('/');
			Directory.CreateDirectory(p);
			return p;
		}
	}
}

public struct Touch
{
	public Vector2 position;
	public int fingerId;
}

public static class Input
{
	private static Vector3 s_Mouse;
	private static readonly bool[] s_Held = new bool[3], s_Down = new bool[3], s_Up = new bool[3];
	private static Touch[] s_Touches = new Touch[0];

	public static Vector3 mousePosition => s_Mouse;
	public static bool GetMouseButton(int button) => s_Held[button];
	public static bool GetMouseButtonDown(int button) => s_Down[button];
	public static bool GetMouseButtonUp(int button) => s_Up[button];
	public static int touchCount => s_Touches.Length;
	public static Touch GetTouch(int index) => s_Touches[index];

	public static void SetMousePosition(Vector3 p) => s_Mouse = p;

	// A change of state makes GetMouseButtonDown/Up true until the end of the next frame.
	public static void SetMouseButton(int button, bool down)
	{
		if (s_Held[button] != down)
			(down ? s_Down : s_Up)[button] = true;
		s_Held[button] = down;
	}

	public static void SetTouches(params Touch[] touches) => s_Touches = touches ?? new Touch[0];

	internal static void EndFrame()
	{
		Array.Clear(s_Down);
		Array.Clear(s_Up);
	}

	internal static void Reset()
	{
		EndFrame();
		Array.Clear(s_Held);
		s_Mouse = Vector3.zero;
		s_Touches = new Touch[0];
	}
}

// Kept as JSON ({"key": "i:5"}) in persistentDataPath/PlayerPrefs.json; loaded on first use, written by Save.
public static class PlayerPrefs
{
	internal static Dictionary<string, string> s_Data;

	private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
	private static Dictionary<string, string> Data => s_Data ??= File.Exists(FilePath)
		? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

	private static string Get(string key, char type) => Data.TryGetValue(key, out string v) && v[0] == type ? v.Substring(2) : null;
	public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v) : defaultValue;
	public static void SetInt(string key, int value) => Data[key] = "i:" + value;
	/// <summary>
	/// Only this call writes the file in this stub, whereas Unity also saves PlayerPrefs when the
	/// application quits.
	/// </summary>
	public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
}

public static class Debug
{
	public static void Log(object message) => Console.WriteLine(message == null ? "Null" : message.ToString());
	public static void LogWarning(object message) => Console.WriteLine("[warn] " + message);
	public static void LogError(object message) => Console.WriteLine("[error] " + message);
	public static void LogException(Exception exception) => LogError(exception);
}

public static class Handheld
{
	/// <summary>
	/// Only writes a log line here, unlike Unity, which vibrates the device.
	/// </summary>
	public static void Vibrate() => Debug.Log("[vibrate]");
}
