using System;
using Libra.Runtime.MVC;
using Libra.Util;
using UnityEngine;

/// <summary>
/// 游戏入口: the object Unity starts; it sets up the data, the UI and the connection, then pumps
/// messages, modules and tutorials each frame.
/// </summary>
public class MainEntry : MonoBehaviour
{
	public static MainEntry Instance;

	// Base pixel data can be loaded once per process only.
	private static bool s_BasePixelLoaded;

	private void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		string host = Environment.GetEnvironmentVariable("PIXEL_HOST") ?? "127.0.0.1";
		int port = int.Parse(Environment.GetEnvironmentVariable("PIXEL_PORT") ?? "9527");

		PixelUtil.LoadProfile();
		if (!s_BasePixelLoaded)
		{
			foreach (int typeID in PictureConfig.GetAllTypeIDs())
			{
				PixelUtil.LoadBasePixel(typeID);
			}
			s_BasePixelLoaded = true;
		}

		LoginModel.Ins.Init();
		UserModel.Ins.Init();
		MoleModel.Ins.Init();
		GameModel.Ins.Init();

		LayerManager.Init();
		GameObject tips = ResourcesLoad.ConstructObj("UI/TestLoadingTips");
		tips.transform.SetParent(LayerManager.uiLayer);
		LIBUnitySceneModule.loadingTips = tips.GetComponent<TestLoadingTips>();
		PixelRoot root = PixelRoot.GetInstance();
		// Created once up front; the panel hides itself in its Start.
		root.ActivePanel(ModuleType.GAMEOVER_PANEL);

		SocketProtobufManager.Connect(host, port);
		LoginModel.Ins.Login();

		root.GotoScene(SceneType.Town);
		root.ActivePanel(ModuleType.MAIN_PANEL);
	}

	private void Update()
	{
		SocketProtobufManager.Update();
		PixelRoot.GetInstance().Update();
		PixelTutorialManager.Ins.Update();
	}
}
