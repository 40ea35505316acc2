/*
 * Shows the player's pictures as horizontally snapping pages of six, with a page counter, arrow
 * buttons and one select dispatcher shared by every picture slot. OnInit looks up the UI, builds
 * the scroll control and wires listeners. OnShow and the notifyAllPicture event rebuild the pages
 * from GameModel's picture list. Update polls the snap component to refresh the counter and
 * arrows. Selecting a picture opens the game-over view if its state is nonzero and gameplay
 * otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LibraEx.UnityComponents;

public class AlbumPanel : AppModule
{
	/// <summary>
	/// AlbumItem creates this many slots per page, and RefreshAlbum pads each page to exactly this
	/// count, so both sides must agree.
	/// </summary>
	public static readonly int OnePageItemCount = 6;		// 使用每页的图片数量一致
	
	private Transform _mainUI;
	private UISelectDispatcher _selectDispatcher;
	private Button _backBtn;

	private ScrollRect _scrollRect;
	private int _pageIndex;
	private int _pageCount;
	private GameObject _templeteItem;

	private Transform _leftArrowTrans;
	private Transform _rightArrowTrans;
	private Text _pageTxt;
	private Transform _shareOnTrans;
	private Transform _shareOffTrans;
	private UISelectBase _bgSelectBase;
	private UISelectBase _scrollSelectBase;

	private ScrollRectHorizontalSnap _snap;

	private Button _leftArrowBtn;
	private Button _rigthArrowBtn;
	private Button _shareOnBtn;

	private UIScrollViewControl<AlbumItem, AlbumItemData> _scrollViewControl;
	private List<PictureData> _pictureDataList;
	private List<AlbumItemData> _albumItemDataList;

	private PictureData _selectPictureData;

	protected override void OnInit()
	{
		_mainUI = transform;
		_selectDispatcher = _mainUI.GetComponent<UISelectDispatcher>();
		_backBtn = _mainUI.Find("BackBtn").GetComponent<Button>();

		_scrollRect = _mainUI.Find("Scroll View").GetComponent<ScrollRect>();
		_templeteItem = _mainUI.Find("Scroll View/PageItem").gameObject;
		_leftArrowTrans = _mainUI.Find("LeftArrowBtn");
		_rightArrowTrans = _mainUI.Find("RightArrowBtn");
		_pageTxt = _mainUI.Find("Page").GetComponent<Text>();
		_shareOnTrans = _mainUI.Find("ShareOnBtn");
		_shareOffTrans = _mainUI.Find("ShareOff");
		_bgSelectBase = _mainUI.Find("Bg").GetComponent<UISelectBase>();
		_scrollSelectBase = _mainUI.Find("Scroll View/Viewport").GetComponent<UISelectBase>();
		_snap = _scrollRect.transform.GetComponent<ScrollRectHorizontalSnap>();

		_leftArrowBtn = _leftArrowTrans.GetComponent<Button>();
		_rigthArrowBtn = _rightArrowTrans.GetComponent<Button>();
		_shareOnBtn = _shareOnTrans.GetComponent<Button>();

		_selectDispatcher.SetRepeatClick(true);
		// Background and viewport report to the same dispatcher as the picture slots, so their
		// clicks also reach OnSelect and, lacking PictureData, hide the share controls.
		_bgSelectBase.RegisterDispatcher(_selectDispatcher);
		_scrollSelectBase.RegisterDispatcher(_selectDispatcher);

		InitData();
		AddEventListener();
	}

	protected override void OnShow()
	{
		GameModel.Ins.SetNoCheckCount_Pic(0);
		_pictureDataList = GameModel.Ins.pictureDataList;
		RefreshAlbum();
	}

    private void Update()
    {
		UpdatePage();
	}

    protected override void OnDispose()
    {
		_scrollViewControl.Dispose();
		RemoveEventListener();
	}

	private void UpdatePage()
	{
		// Polled each frame, because the snap component reports page changes only through its
		// Index and pageCount. The turn sound plays only when the index moves from a shown page.
		if (_pageIndex != _snap.Index || _pageCount != _snap.pageCount)
		{
			bool turned = _pageIndex >= 0 && _pageIndex != _snap.Index;
			_pageIndex = _snap.Index;
			_pageCount = _snap.pageCount;
			FinalizePage();
			if (turned)
			{
				GameSoundManager.Ins.PlaySound(208);
			}
		}
	}

	private void InitData()
	{
		_scrollViewControl = new UIScrollViewControl<AlbumItem, AlbumItemData>(_scrollRect, _templeteItem);
		// Starting at -1 means the first Update always differs from the snap and fills the
		// counter; a -1 index also keeps that first refresh from playing the turn sound.
		_pageIndex = -1;
		_pageCount = -1;
		_albumItemDataList = new List<AlbumItemData>();

		_selectPictureData = null;

		SetPreSelectBase(null);
	}

	private void FinalizeShare()
    {
		// Both share controls are hidden by scale, so neither is shown in any state this class
		// reaches.
		_shareOnTrans.SetActiveByScale(false);
		_shareOffTrans.SetActiveByScale(false);
	}

	private void FinalizePage()
    {
		// The index is zero-based: with 3 pages, index 0 reads "1/3" and hides the left arrow, and
		// index 2 hides the right arrow because 2 < 2 fails.
		_pageTxt.text = (_pageIndex + 1) + "/" + _pageCount;
		_leftArrowTrans.SetActiveByScale(_pageIndex > 0);
		_rightArrowTrans.SetActiveByScale(_pageIndex < _pageCount - 1);
	}

	private void RefreshAlbum()
	{
		_albumItemDataList.Clear();

		// Each pass builds one page of exactly OnePageItemCount entries, padding past the end with
		// null; for example 8 pictures give pages [0..5] and [6, 7, null, null, null, null], and
		// an empty list gives no pages.
		for (int i = 0; i < _pictureDataList.Count; i += OnePageItemCount)
        {
			AlbumItemData data = new AlbumItemData();
			data.dispatcher = _selectDispatcher;
			for (int j = i; j < i + OnePageItemCount; j++)
            {
				data.AddData(j < _pictureDataList.Count ? _pictureDataList[j] : null);
	        }

			_albumItemDataList.Add(data);
        }

		_scrollViewControl.PopulateScrollView(_albumItemDataList, true);
		_selectDispatcher.OnSelect(null);
		SetPreSelectBase(null);
	}

	private void SetPreSelectBase(UISelectBase selectBase)
	{
		FinalizeShare();
	}

    private void GotoGamePlay()
    {
		// Uses the picture stored by OnSelect, so it must only run after a PictureData has been
		// selected.
		PixelRoot.GetInstance().ActiveGamePlay(_selectPictureData.logicID, null, false);
	}
 
    private void OnBack()
    {
		PixelRoot.GetInstance().CancelPanel(ModuleType.ALBUM_PANEL);
	}

	private void OnLeftArrow()
    {
		// The target page comes from the index last read in UpdatePage, not from the snap
		// component directly.
		_snap.GotoIndex(_pageIndex - 1);
	}

	private void OnRightArrow()
    {
		_snap.GotoIndex(_pageIndex + 1);
	}

    private void OnSelect(UISelectHandler handler)
    {
		// Only a UISelectBase carrying a PictureData opens a picture: a nonzero state goes to the
		// game-over view with the locally saved picture, and state 0 starts gameplay. Anything
		// else, including null, falls through to hide the share controls.
		if (handler is UISelectBase)
        {
			UISelectBase selectBase = (UISelectBase)handler;
			if (selectBase.data is PictureData)
            {
				_selectPictureData = (PictureData)selectBase.data;
				if (_selectPictureData.state != 0)
                {
					PixelRoot.GetInstance().ActiveGameOver(_selectPictureData.logicID, PixelUtil.GetLocalData(_selectPictureData.logicID).pic, ModuleType.ALBUM_PANEL);
				}
                else
                {
					GotoGamePlay();
				}
				return;
			}
		}
		SetPreSelectBase(null);
	}

    private void OnNotifyAllPicture(BaseEvent evt)
    {
		// While hidden the event is ignored; OnShow reloads the list anyway, so the album catches
		// up when shown again.
		if (!IsHide)
        {
			_pictureDataList = GameModel.Ins.pictureDataList;
			RefreshAlbum();
        }
    }

	/// <summary>
	/// Every listener added here is removed in RemoveEventListener, which OnDispose calls, so
	/// GameModel keeps no handler for a disposed panel.
	/// </summary>
	private void AddEventListener()
	{
		_backBtn.onClick.AddListener(OnBack);
		_leftArrowBtn.onClick.AddListener(OnLeftArrow);
		_rigthArrowBtn.onClick.AddListener(OnRightArrow);
		_selectDispatcher.SelectAction += OnSelect;
		GameModel.Ins.AddEventListener("notifyAllPicture", OnNotifyAllPicture);
	}

	private void RemoveEventListener()
	{
		_backBtn.onClick.RemoveListener(OnBack);
		_leftArrowBtn.onClick.RemoveListener(OnLeftArrow);
		_rigthArrowBtn.onClick.RemoveListener(OnRightArrow);
		_selectDispatcher.SelectAction -= OnSelect;
		GameModel.Ins.RemoveEventListener("notifyAllPicture", OnNotifyAllPicture);
	}
}
