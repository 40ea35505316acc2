/*
 * A lazily created singleton. Its constructor registers every panel type with ModuleManager, and
 * it keeps at most one scene module open at a time. Panels and dialogs both go through
 * ModuleManager Show and Hide, while scenes and the play module go through LIBRoot Open and Close.
 * ActiveGameOver shows the game-over panel and hands it the finished texture and a save action.
 */
using System;
using System.IO;
using Libra.Runtime.MVC;
using UnityEngine;

/// <summary>
/// 游戏根: the stack of scene and play modules, and the entry to every panel.
/// </summary>
public class PixelRoot : LIBRoot
{
	private static PixelRoot s_Instance;

	private LIBStackModule m_SceneModule;

	public static PixelRoot GetInstance()
	{
		if (s_Instance == null)
		{
			s_Instance = new PixelRoot();
		}
		return s_Instance;
	}

	public PixelRoot()
	{
		// Each panel's view is Resources/UI/<type> and its class has the same name.
		foreach (string type in ModuleType.All)
		{
			// Type.GetType with a bare name returns null when the class is in a namespace or in
			// another assembly.
			ModuleManager.Register(type, "UI/" + type, Type.GetType(type));
		}
	}

	public void ActivePanel(string type, object data = null)
	{
		ModuleManager.Show(type, data);
	}

	public void CancelPanel(string type)
	{
		ModuleManager.Hide(type);
	}

	public void ActiveDialog(string type, object data)
	{
		ModuleManager.Show(type, data);
	}

	public void CancelDialog(string type)
	{
		ModuleManager.Hide(type);
	}

	public void GotoScene(SceneType sceneType)
	{
		if (m_SceneModule != null)
		{
			// The old scene is closed before the new one opens, so two scenes never stack.
			Close(m_SceneModule);
		}
		m_SceneModule = sceneType == SceneType.Town ? (LIBStackModule)new ModuleTown(this) : new ModuleHome(this);
		Open(m_SceneModule);
	}

	public void ActiveGamePlay(int id, object unused, bool tutorial)
	{
		// The second parameter is ignored. The id and the tutorial flag go to the new play module.
		Open(new ModuleGamePlay(), id, tutorial);
	}

	public void ActiveGameOver(int id, Texture2D tex, string fromType)
	{
		ModuleManager.Show(ModuleType.GAMEOVER_PANEL, fromType);
		GameOverPanel panel = (GameOverPanel)ModuleManager.GetModule(ModuleType.GAMEOVER_PANEL);
		panel.SetPixelPic(tex);
		// 手机相册的替身: a folder under persistentDataPath.
		panel.onTapSave = () =>
		{
			// The action captures id and tex, so each tap writes <id>.png and overwrites an
			// earlier save of the same picture.
			string dir = Application.persistentDataPath + "/Album/";
			Directory.CreateDirectory(dir);
			File.WriteAllBytes(dir + id + ".png", tex.EncodeToPNG());
			Debug.Log("saved to album: " + dir + id + ".png");
		};
	}
}
