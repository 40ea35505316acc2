using Libra.Runtime.MVC;
using Libra.Util;
using UnityEngine;

/// <summary>
/// UI 层: the canvas view is created under "UIStage", so panels live at "UIStage/Canvas(Clone)/".
/// </summary>
public static class LayerManager
{
	public static Transform uiLayer;
	public static Canvas uiCanvas;

	public static void Init()
	{
		GameObject stage = new GameObject("UIStage");
		Object.DontDestroyOnLoad(stage);
		GameObject canvas = ResourcesLoad.ConstructObj("UI/Canvas");
		canvas.transform.SetParent(stage.transform);
		uiLayer = canvas.transform;
		uiCanvas = canvas.GetComponent<Canvas>();
		ModuleManager.uiLayer = uiLayer;
	}
}
