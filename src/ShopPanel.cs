/*
 * The shop screen. OnShow asks GameModel for all shop info. The notifyAllShopInfo and
 * notifySycnShopInfo events both deliver a MallData, whose PosID-sorted entries are split into
 * pages of SinglePageMaxItem for a horizontal snap scroll view. Selecting a slot shows its
 * description, and selecting the same purchasable slot again opens the Shopping confirm dialog.
 * The purchase result arrives as notifyShoppingResultInfo and shows a prompt. Update polls the
 * snap to toggle the page arrows.
 */
using UnityEngine;
using UnityEngine.UI;
using LibraEx.UnityComponents;
using BattleClientProto;
using System.Collections.Generic;

public class ShopPanel : AppModule
{
    /// <summary>
    /// Slots per page. GoodsItem looks up this many children named Item_1 upward, so the page
    /// prefab must have them.
    /// </summary>
    public readonly static int SinglePageMaxItem = 4;


    Transform _mainUI;
    Text _desc;
    Text _gold;
    Button _closeBtn;
    ScrollRect _scrollRect;

    GameObject _templateItem;
    Transform _leftArrowTrans;
    Transform _rightArrowTrans;
    Button _leftArrowBtn;
    Button _rightArrowBtn;

    GameObject _prompt;
    Text _promptTxt;
    Shopping _shopping;
    ScrollRectHorizontalSnap _snap;

    UISelectDispatcher _selectDispatcher;
    /// <summary>
    /// The handler from the last selection. A repeat on the same handler is what opens the purchase
    /// dialog.
    /// </summary>
    UISelectHandler _preSelectHandler;
    UIScrollViewControl<GoodsItem, GoodsItemData> _scrollViewControl;

    int _pageIndex;
    int _pageCount;

    MallData _mallData;
    List<ShopData> _shopDataList;
    List<GoodsItemData> _goodsItemDataList;

    /// <summary>
    /// Passed to PopulateScrollView on every list rebuild. Closing sets it true, and opening the
    /// purchase dialog sets it false, so the rebuild that follows a purchase passes false.
    /// </summary>
    bool resetPageIndex = false;

    protected override void OnInit()
    {
        _mainUI = transform;
        _desc = _mainUI.Find("ShopBg/Description/Desc").GetComponent<Text>();
        _gold = _mainUI.Find("ShopBg/Title/Gold/Num").GetComponent<Text>();
        _closeBtn = _mainUI.Find("ShopBg/Title/BackBtn").GetComponent<Button>();
        _scrollRect = _mainUI.Find("ShopBg/Scroll View").GetComponent<ScrollRect>();
        _templateItem = _mainUI.Find("ShopBg/Scroll View/PageItem").gameObject;
        _leftArrowTrans = _mainUI.Find("ShopBg/LeftArrow");
        _rightArrowTrans = _mainUI.Find("ShopBg/RightArrow");
        _leftArrowBtn = _leftArrowTrans.GetComponent<Button>();
        _rightArrowBtn = _rightArrowTrans.GetComponent<Button>();
        _prompt = _mainUI.Find("ShopBg/Prompt").gameObject;
        _promptTxt = _mainUI.Find("ShopBg/Prompt/PromptTxt").GetComponent<Text>();
        // The Shopping component is added at runtime, and its Init must run before SetData because
        // Init finds the dialog's widgets.
        _shopping = _mainUI.Find("ShopBg/Confirm").gameObject.AddComponent<Shopping>();
        _snap = _scrollRect.transform.GetComponent<ScrollRectHorizontalSnap>();
        _selectDispatcher = _mainUI.GetComponent<UISelectDispatcher>();
        _shopping.Init();
        // OnDispatcherSelected only opens the dialog when the same handler is reported twice in a
        // row, so a repeated selection of one slot must reach it.
        _selectDispatcher.SetRepeatClick(true);
        InitData();
        AddEventListener();
    }

    void Update()
    {
        UpdatePage();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Nothing is shown here. The list is filled when the notifyAllShopInfo event arrives.
        SingletonBase<GameModel>.Ins.RequestAllShopInfo();
    }

    protected override void OnDispose()
    {
        _scrollViewControl.Dispose();
        RemoveEventListener();
    }

    private void UpdatePage()
    {
        // Both fields start at -1, so the first frame syncs the arrows with the snap.
        if (_pageIndex != _snap.Index || _pageCount != _snap.pageCount)
        {
            _pageIndex = _snap.Index;
            _pageCount = _snap.pageCount;
            FinalizePage();
        }
    }

    private void InitData()
    {
        _mallData = new MallData();
        _shopDataList = new List<ShopData>();
        _goodsItemDataList = new List<GoodsItemData>();
        _scrollViewControl = new UIScrollViewControl<GoodsItem, GoodsItemData>(_scrollRect, _templateItem);
        _pageIndex = -1;
        _pageCount = -1;
        _preSelectHandler = null;
        // Gold is read here and read again on every shop info event.
        _gold.text = SingletonBase<UserModel>.Ins.gold.ToString();
    }

    private void FinalizePage()
    {
        TransUtils.SetActiveByScale(_leftArrowTrans, _pageIndex > 0);
        TransUtils.SetActiveByScale(_rightArrowTrans, _pageIndex < _pageCount - 1);
    }

    private void OnCloseBtnClick()
    {
        // Set before closing so the next list rebuild passes true.
        resetPageIndex = true;
        ResetSelectDispatcher();
        PixelRoot.GetInstance().CancelPanel(ModuleType.SHOP_PANEL);
    }

    private void OnLeftArrowClick()
    {
        _snap.GotoIndex(_pageIndex - 1);
    }

    private void OnRightArrowClick()
    {
        _snap.GotoIndex(_pageIndex + 1);
    }
    
    private void OnDispatcherSelected(UISelectHandler handler)
    {
        if (handler is UISelectBase)
        {
            object obj = (handler as UISelectBase).data;
            if (obj is ShopData)
            {
                ShopData itemData = obj as ShopData;
                _desc.text = itemData.desc;
                // The first selection of a slot only records it. Selecting it again while state is
                // 0 opens the dialog. For example, A then A opens the dialog, while A, B, A only
                // records each slot in turn. The handler is kept afterwards, so one more selection
                // reopens the dialog, and sold-out items never open it.
                if (_preSelectHandler == handler && itemData.state == 0)
                {
                    _shopping.gameObject.SetActive(true);
                    _shopping.SetData(itemData);
                    resetPageIndex = false;
                }
                else
                {
                    _preSelectHandler = handler;
                }
            }
        }
    }

    private void OnNotifyAllShopInfo(BaseEvent evt)
    {
        _gold.text = SingletonBase<UserModel>.Ins.gold.ToString();
        // The event's MallData replaces the one made in InitData.
        _mallData = (MallData)evt.EventObj;
        _shopDataList.Clear();
        foreach (var item in _mallData.SortedShopDataDic.Values)
        {
            _shopDataList.Add(item);
        }
        UpdateShopList();
    }

    private void UpdateShopList()
    {
        _goodsItemDataList.Clear();
        // For example, 6 entries make pages at i = 0 and 4, and the second page holds entries 4
        // and 5 plus two nulls. With 0 entries, no pages are made.
        for (int i = 0; i < _shopDataList.Count; i += SinglePageMaxItem) {
            GoodsItemData data = new GoodsItemData();
            data.dispatcher = _selectDispatcher;
            for (int j = i; j < i + SinglePageMaxItem; j++) {
                if (j < _shopDataList.Count)
                {
                    data.AddData(_shopDataList[j]); 
                }
                else
                {
                    data.AddData(null);
                }
            }
            _goodsItemDataList.Add(data);
        }
        _scrollViewControl.PopulateScrollView(_goodsItemDataList, resetPageIndex);
    }

    private void OnNotifyShoppingResultInfo(BaseEvent evt)
    {
        // EventObj must be a boxed uint. Codes other than the two handled keep the previous text,
        // but the prompt is still shown.
        switch ((uint)evt.EventObj)
        {
            case (uint)ERR_SHOPPING.ERR_NONE:
                _promptTxt.text = "购买成功";
                break;
            case (uint)ERR_SHOPPING.ERR_GOLD_NOT_ENOUGH:
                _promptTxt.text = "摩尔豆不足";
                break;
            default:
                break;
        }
        _prompt.SetActive(true);
    }

    /// <summary>
    /// Clicking anywhere on the prompt hides it.
    /// </summary>
    private void OnPromptClick(GameObject kGo)
    {
        _prompt.SetActive(false);
    }

    private void ResetSelectDispatcher()
    {
        // Clears the dispatcher's selection and the recorded handler, so the next visit needs two
        // selections before buying.
        _selectDispatcher.OnSelect(null);
        _preSelectHandler = null;
        _desc.text = string.Empty;
    }

    private void AddEventListener()
    {
        _closeBtn.onClick.AddListener(OnCloseBtnClick);
        _leftArrowBtn.onClick.AddListener(OnLeftArrowClick);
        _rightArrowBtn.onClick.AddListener(OnRightArrowClick);
        _selectDispatcher.SelectAction += OnDispatcherSelected;
        SingletonBase<GameModel>.Ins.AddEventListener("notifyAllShopInfo", OnNotifyAllShopInfo);
        // A sync takes the same path as a full load and rebuilds every page.
        SingletonBase<GameModel>.Ins.AddEventListener("notifySycnShopInfo", OnNotifyAllShopInfo);
        SingletonBase<GameModel>.Ins.AddEventListener("notifyShoppingResultInfo", OnNotifyShoppingResultInfo);
        // Assignment replaces any earlier handler, and RemoveEventListener leaves it in place.
        EventTriggerListener.Get(_prompt).onClick = OnPromptClick;
    }

    private void RemoveEventListener()
    {
        _closeBtn.onClick.RemoveListener(OnCloseBtnClick);
        _leftArrowBtn.onClick.RemoveListener(OnLeftArrowClick);
        _rightArrowBtn.onClick.RemoveListener(OnRightArrowClick);
        _selectDispatcher.SelectAction -= OnDispatcherSelected;
        SingletonBase<GameModel>.Ins.RemoveEventListener("notifyAllShopInfo", OnNotifyAllShopInfo);
        SingletonBase<GameModel>.Ins.RemoveEventListener("notifySycnShopInfo", OnNotifyAllShopInfo);
        SingletonBase<GameModel>.Ins.RemoveEventListener("notifyShoppingResultInfo", OnNotifyShoppingResultInfo);
    }
}
