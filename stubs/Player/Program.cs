// Stand-in for the host's part of the Unity player: creates MainEntry, runs the frame loop and plays
// the input given as commands, one a line, from a file or standard input.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	const int MaxWait = 600;

	public static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		new GameObject("MainEntry").AddComponent<MainEntry>();
		EngineLoop.Step();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (!Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
				break;
		}
		return 0;
	}

	static bool Run(string[] a)
	{
		switch (a[0])
		{
			case "frames":
				Frames(int.Parse(a[1]));
				break;
			case "wait":
				bool gone = a[a.Length - 1] == "gone";
				Wait(PathArg(a, gone ? 1 : 0), gone);
				break;
			case "click":
				GameObject target = Find(PathArg(a, 0));
				if (target != null)
					ExecuteEvents.ExecuteHierarchy(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
				Frames(1);
				break;
			case "drag":
				// The numbers at the end: DX, or DX DY.
				int numbers = float.TryParse(a[a.Length - 2], out _) ? 2 : 1;
				Drag(PathArg(a, numbers), F(a[a.Length - numbers]), numbers == 2 ? F(a[a.Length - 1]) : 0);
				break;
			case "down":
			case "move":
			case "up":
				Input.SetMousePosition(new Vector3(F(a[1]), F(a[2]), 0));
				if (a[0] != "move")
					Input.SetMouseButton(0, a[0] == "down");
				Frames(1);
				break;
			case "hold":
				Frames(int.Parse(a[1]));
				break;
			case "pinch":
				Pinch(new Vector2(F(a[1]), F(a[2])), F(a[3]), int.Parse(a[4]));
				break;
			case "print":
				GameObject root = Find(PathArg(a, 0));
				if (root != null)
					Print(root.transform, 0);
				break;
			case "png":
				Png(PathArg(a, 1), a[a.Length - 1]);
				break;
			case "call":
				Call(a[1]);
				Frames(1);
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command " + a[0]);
				break;
		}
		return true;
	}

	// A path may hold spaces ("Scroll View"): the words between the command and its last arguments.
	static string PathArg(string[] a, int trailing)
	{
		return string.Join(" ", a, 1, a.Length - 1 - trailing);
	}

	static float F(string s)
	{
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			EngineLoop.Step();
			// Lets the reader thread of the socket deliver replies between frames.
			System.Threading.Thread.Sleep(2);
		}
	}

	static GameObject Find(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
			Console.WriteLine("not found: " + path);
		return go;
	}

	static void Wait(string path, bool gone)
	{
		for (int i = 0; i < MaxWait; i++)
		{
			GameObject go = GameObject.Find(path);
			if ((go != null && go.activeInHierarchy) != gone)
			{
				Console.WriteLine("waited " + i + " frames");
				return;
			}
			Frames(1);
		}
		Console.WriteLine("timeout waiting for " + path);
	}

	static void Drag(string path, float dx, float dy)
	{
		GameObject go = Find(path);
		if (go == null)
			return;
		PointerEventData data = new PointerEventData(EventSystem.current);
		data.delta = new Vector2(dx, dy);
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.beginDragHandler);
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.dragHandler);
		ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.endDragHandler);
		Frames(1);
	}

	// Two fingers around a centre, moving apart by step pixels a frame (negative: together).
	static void Pinch(Vector2 centre, float step, int frames)
	{
		for (int i = 0; i <= frames; i++)
		{
			Vector2 offset = new Vector2(50 + step * i, 0);
			Touch t0 = new Touch();
			t0.position = centre - offset;
			Touch t1 = new Touch();
			t1.position = centre + offset;
			t1.fingerId = 1;
			Input.SetTouches(t0, t1);
			Frames(1);
		}
		Input.SetTouches();
		Frames(1);
	}

	static void Print(Transform t, int depth)
	{
		StringBuilder sb = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
		if (!t.gameObject.activeSelf)
			sb.Append(" [inactive]");
		if (t.localScale == Vector3.zero)
			sb.Append(" [hidden]");
		Text text = t.GetComponent<Text>();
		if (text != null)
			sb.Append(" \"").Append(text.text).Append('"');
		Texture tex = Shown(t.gameObject);
		if (tex != null)
			sb.Append(" tex ").Append(tex.width).Append('x').Append(tex.height);
		Console.WriteLine(sb);
		for (int i = 0; i < t.childCount; i++)
			Print(t.GetChild(i), depth + 1);
	}

	static Texture Shown(GameObject go)
	{
		RawImage raw = go.GetComponent<RawImage>();
		if (raw != null)
			return raw.texture;
		Image image = go.GetComponent<Image>();
		if (image != null && image.sprite != null)
			return image.sprite.texture;
		MeshRenderer mesh = go.GetComponent<MeshRenderer>();
		return mesh != null ? mesh.material.GetTexture("_MainTex") : null;
	}

	static void Png(string path, string file)
	{
		GameObject go = Find(path);
		Texture2D tex = go == null ? null : Shown(go) as Texture2D;
		if (tex == null)
		{
			Console.WriteLine("no texture at " + path);
			return;
		}
		File.WriteAllBytes(file, tex.EncodeToPNG());
		Console.WriteLine("wrote " + file + " " + tex.width + "x" + tex.height);
	}

	// "call GameModel.RequestGoDungeon": a public method of a game singleton, as a server-side
	// event or another part of the host would trigger it.
	static void Call(string name)
	{
		string[] parts = name.Split('.');
		Type type = typeof(MainEntry).Assembly.GetType(parts[0]);
		object ins = typeof(SingletonBase<>).MakeGenericType(type).GetProperty("Ins", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null)
			?? typeof(SingletonBase<>).MakeGenericType(type).GetField("Ins")?.GetValue(null);
		type.GetMethod(parts[1]).Invoke(ins, null);
	}
}
