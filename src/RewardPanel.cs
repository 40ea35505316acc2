/*
 * Dialog that pages through the rewards in an SCNotifyRewardItem_0x3310 passed as module data.
 * RefreshReward builds one page with all items when there are any, then one page per picture, and
 * fills the horizontal scroll view. ScrollRectHorizontalSnap tracks the current page. Update polls
 * the snap each frame to toggle the arrows and play a sound on page turns, and the arrow buttons
 * move the snap by one page. Listeners added in OnInit are removed in OnDispose.
 */
using commonproto;
using Libra.Util;
using LibraEx.UnityComponents;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ClientProto;

public class RewardPanel : AppModule
{
    //主界面
    Transform _mainUI;
    //关闭按钮
    Button _closeBtn;
    //滚动条
    ScrollRect _scrollRect;
    GameObject _templeteItem;

    Transform _leftArrowTrans;
    Transform _rightArrowTrans;
    //切换页面
    ScrollRectHorizontalSnap _snap;
    Button _leftArrowBtn;
    Button _rigthArrowBtn;

    UIScrollViewControl<RewardPage, RewardPageData> _scrollViewControl;
    int _pageIndex;
    int _pageCount;

    //显示行数
    int _minRowCount = 1;
    int _maxRowCount = 2;

    int _columnCount;
    float _itemHeight;
    float _itemSpaceY;

    //奖励列表
    List<MoleRewardItem> _itemList;
    //图片列表
    List<MoleRewardPicture> _pictureList;
    List<RewardPageData> _rewardPageDataList;

    protected override void OnInit()
    {
        _mainUI = transform;
        _closeBtn = _mainUI.Find("CloseBtn").GetComponent<Button>();
        _scrollRect = _mainUI.Find("Scroll View").GetComponent<ScrollRect>();
        _templeteItem = _mainUI.Find("Scroll View/PageItem").gameObject;
        _leftArrowTrans = _mainUI.Find("LeftArrowBtn");
        _rightArrowTrans = _mainUI.Find("RightArrowBtn");
        _snap = _scrollRect.transform.GetComponent<ScrollRectHorizontalSnap>();
        _leftArrowBtn = _leftArrowTrans.GetComponent<Button>();
        _rigthArrowBtn = _rightArrowTrans.GetComponent<Button>();
        InitData();
        AddEventListener();
    }

    protected override void OnShow()
    {
        // Any other data type leaves the previous pages shown.
        SCNotifyRewardItem_0x3310 msg = data as SCNotifyRewardItem_0x3310;
        if (msg == null)
        {
            return;
        }
        _itemList = msg.items;
        _pictureList = msg.pictures;
        RefreshReward();
    }

    void Update()
    {
        UpdatePage();
    }

    protected override void OnDispose()
    {
        RemoveEventListener();
    }

    private void UpdatePage()
    {
        // The snap is polled every frame. Both fields start at -1, so the first frame after
        // showing always refreshes the arrows; the page sound plays only on a page turn.
        if (_pageIndex != _snap.Index || _pageCount != _snap.pageCount)
        {
            // The index must be checked before it is overwritten. A change in page count alone
            // refreshes the arrows without the sound.
            bool turned = _pageIndex >= 0 && _pageIndex != _snap.Index;
            _pageIndex = _snap.Index;
            _pageCount = _snap.pageCount;
            FinalizePage();
            if (turned)
            {
                GameSoundManager.Ins.PlaySound(208, "0", null);
            }
        }
    }

    private void InitData()
    {
        _scrollViewControl = new UIScrollViewControl<RewardPage, RewardPageData>(_scrollRect, _templeteItem);
        _pageIndex = -1;
        _pageCount = -1;
        _rewardPageDataList = new List<RewardPageData>();
    }

    private void FinalizePage()
    {
        // With 3 pages, index 0 hides the left arrow, index 2 hides the right arrow, and a single
        // page hides both.
        TransUtils.SetActiveByScale(_leftArrowTrans, _pageIndex > 0);
        TransUtils.SetActiveByScale(_rightArrowTrans, _pageIndex < _pageCount - 1);
    }

    private void RefreshReward()
    {
        _rewardPageDataList.Clear();
        // All items share the first page. With no items, the first picture becomes page 0.
        if (_itemList.Count > 0)
        {
            _rewardPageDataList.Add(new RewardPageData(_itemList));
        }
        for (int i = 0; i < _pictureList.Count; i++)
        {
            // Each picture is wrapped in PictureData by its id and gets its own page.
            PictureData data = new PictureData((int)_pictureList[i].picid);
            _rewardPageDataList.Add(new RewardPageData(data));
        }
        _scrollViewControl.PopulateScrollView(_rewardPageDataList, true);
    }

    private void OnClose()
    {
        PixelRoot.GetInstance().CancelDialog(ModuleType.REWARD_PANEL);
    }

    private void OnLeftArrow()
    {
        // FinalizePage hides this arrow on the first page, and the right arrow on the last page.
        _snap.GotoIndex(_pageIndex - 1);
    }

    private void OnRightArrow()
    {
        _snap.GotoIndex(_pageIndex + 1);
    }

    private void AddEventListener()
    {
        _closeBtn.onClick.AddListener(OnClose);
        _leftArrowBtn.onClick.AddListener(OnLeftArrow);
        _rigthArrowBtn.onClick.AddListener(OnRightArrow);
    }

    private void RemoveEventListener()
    {
        // These must be the same method groups that were added, or the listeners stay attached.
        _closeBtn.onClick.RemoveListener(OnClose);
        _leftArrowBtn.onClick.RemoveListener(OnLeftArrow);
        _rigthArrowBtn.onClick.RemoveListener(OnRightArrow);
    }
}
