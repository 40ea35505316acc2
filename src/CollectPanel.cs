/*
 * Collection hub panel with a close button, a button that opens the pokedex panel and one that
 * opens the album panel. The album button carries a prompt badge showing how many pictures the
 * game model counts as unchecked. The badge is refreshed when the panel shows and whenever the
 * game model raises "notifyNoCheckReward". Listeners are added in OnInit and removed in OnDispose.
 */
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Libra.Util;

public class CollectPanel : AppModule
{
	private Transform _mainUI;

	private Button _closeBtn;
	// 图鉴
	private Button _illustratedBtn;
	// 相册
	private Button _albumBtn;
	private Transform _albumPromptTrans;
	private Text _albumPromptNumTxt;

	protected override void OnInit()
	{
		_mainUI = transform;

		_closeBtn = _mainUI.Find("CloseBtn").GetComponent<Button>();
		_illustratedBtn = _mainUI.Find("IllustratedBtn").GetComponent<Button>();
		_albumBtn = _mainUI.Find("AlbumBtn").GetComponent<Button>();
		_albumPromptTrans = _albumBtn.transform.Find("Prompt");
		_albumPromptNumTxt = _albumPromptTrans.Find("NumTxt").GetComponent<Text>();
		AddEventListener();
	}

	protected override void OnShow()
	{
        OnNoCheckReward(null);
	}

	protected override void OnDispose()
	{
		RemoveEventListener();
	}

    private void FinalizeNoCheck()
    {
        // The badge is visible only for a count above zero, but the text is written even when it
        // is hidden. For example, a count of 0 hides the badge and sets its text to 0.
        TransUtils.SetActiveByScale(_albumPromptTrans, SingletonBase<GameModel>.Ins.noCheckCount_Pic > 0);
        _albumPromptNumTxt.text = SingletonBase<GameModel>.Ins.noCheckCount_Pic.ToString();
    }

	private void OnClose()
	{
		PixelRoot.GetInstance().CancelPanel(ModuleType.COLLECT_PANEL);
	}

	private void OnIllustrated()
	{
		PixelRoot.GetInstance().ActivePanel(ModuleType.POKEDEX_PANEL);
	}

	private void OnAlbum()
	{
        PixelRoot.GetInstance().ActivePanel(ModuleType.ALBUM_PANEL);
	}

    private void OnNoCheckReward(BaseEvent evt)
    {
        FinalizeNoCheck();
    }

	// 添加事件
	private void AddEventListener()
	{
		_closeBtn.onClick.AddListener(OnClose);

		_illustratedBtn.onClick.AddListener(OnIllustrated);
		_albumBtn.onClick.AddListener(OnAlbum);

        SingletonBase<GameModel>.Ins.AddEventListener("notifyNoCheckReward", OnNoCheckReward);
	}

	// 移除事件监听函数
	private void RemoveEventListener()
	{
		_closeBtn.onClick.RemoveListener(OnClose);

		_illustratedBtn.onClick.RemoveListener(OnIllustrated);
		_albumBtn.onClick.RemoveListener(OnAlbum);

        SingletonBase<GameModel>.Ins.RemoveEventListener("notifyNoCheckReward", OnNoCheckReward);
	}
}
