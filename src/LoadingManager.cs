using DG.Tweening;
using Libra.Util;
using UnityEngine;

/// <summary>
/// 请求等待: one loading view under the UI layer while a request is out.
/// </summary>
public static class LoadingManager
{
	private static GameObject s_LoadingItem;

	public static void ShowLoadingItem(float duration, int loops, Ease ease, LoopType loopType)
	{
		if (s_LoadingItem == null)
		{
			s_LoadingItem = ResourcesLoad.ConstructObj("UI/LoadingItem");
			s_LoadingItem.transform.SetParent(LayerManager.uiLayer);
		}
	}

	public static void Hide()
	{
		if (s_LoadingItem != null)
		{
			ResourcesLoad.CollectObj(s_LoadingItem);
			s_LoadingItem = null;
		}
	}
}
