/*
 * Guide panel whose only interaction is a next-step button that closes it; the listener is added
 * in OnInit and removed in OnDispose.
 */
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Libra.Util;

public class GuidePanel : AppModule
{
	private Transform _mainUI;

	private Button _nextStep;

	protected override void OnInit()
	{
		_mainUI = transform;

		// The button sits deep in the guide layout, so this path must follow the prefab's
		// hierarchy.
		_nextStep = _mainUI.Find("GuideBG/TopPanel/Mask/Grid/Part3/NextStep").GetComponent<Button>();

		AddEventListener();
	}

	protected override void OnDispose()
	{
		RemoveEventListener();
	}

	// ----------按钮事件

	// 点击按钮
	private void OnNextStepBtnClick()
	{
		PixelRoot.GetInstance().CancelPanel(ModuleType.GUIDE_PANEL);
	}

	// 添加事件
	private void AddEventListener()
	{
		_nextStep.onClick.AddListener(OnNextStepBtnClick);
	}

	// 移除事件监听函数
	private void RemoveEventListener()
	{
		_nextStep.onClick.RemoveListener(OnNextStepBtnClick);
	}
}
