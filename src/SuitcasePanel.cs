/*
 * Panel for four suitcase slots: food, blessing, left prop and right prop. Showing it requests
 * suitcase info, and the later notifySuitcaseInfo event caches the data, records each slot's item
 * ID and redraws the slot images. Clicking a slot opens the bag panel with the ID array and the
 * slot index. Cancel requests an all-empty suitcase. The panel closes itself when the mole state
 * turns Playing or Loading. Listeners are attached in OnInit and detached in OnDispose.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class SuitcasePanel : AppModule
{
    private Transform _mainUI;
    private Button _closeBtn;
    private Transform _foodTrans;
    private Transform _blessingTrans;
    private Transform _propsTrans;
    private Button _cancelBtn;

    private Button _foodBtn;
    private Button _blessingBtn;
    private Button _leftPropBtn;
    private Button _rightPropBtn;

    /// <summary>
    /// One instance is reused for every slot click; each click overwrites its contents before
    /// passing it to the bag panel.
    /// </summary>
    private GotoBagData _gotoBagData;

    /// <summary>
    /// In each slot pair, index 0 (Img_2) shows whether the bag holds any item of that kind, and
    /// index 1 (Img_3) shows the icon of the item in the slot.
    /// </summary>
    private Image[] _foodImg = new Image[2];
    private Image[] _blessingImg = new Image[2];
    private Image[] _leftPropImg = new Image[2];
    private Image[] _rightPropImg = new Image[2];
    private SuitcaseData _suitcaseData;
    /// <summary>
    /// Slot order is 0 food, 1 blessing, 2 left prop, 3 right prop; 0 marks an empty slot.
    /// </summary>
    private int[] _itemIdArr = new int[4];
    #region 上下文方法

    protected override void OnInit()
    {
        _mainUI = transform;
        _closeBtn = _mainUI.Find("BaseBg/Bg/CloseBtn").GetComponent<Button>();

        _foodTrans = _mainUI.Find("BaseBg/Bg/Food");
        _blessingTrans = _mainUI.Find("BaseBg/Bg/Blessing");
        _propsTrans = _mainUI.Find("BaseBg/Bg/Props");
        _cancelBtn = _mainUI.Find("BaseBg/Bg/CancelBtn").GetComponent<Button>();

        _foodBtn = _foodTrans.Find("Add").GetComponent<Button>();
        _blessingBtn = _blessingTrans.Find("Add").GetComponent<Button>();
        _leftPropBtn = _propsTrans.Find("Add_1").GetComponent<Button>();
        _rightPropBtn = _propsTrans.Find("Add_2").GetComponent<Button>();

        _foodImg[0] = _foodTrans.Find("Add/Img_2").GetComponent<Image>();
        _foodImg[1] = _foodTrans.Find("Add/Img_3").GetComponent<Image>();
        _blessingImg[0] = _blessingTrans.Find("Add/Img_2").GetComponent<Image>();
        _blessingImg[1] = _blessingTrans.Find("Add/Img_3").GetComponent<Image>();
        _leftPropImg[0] = _propsTrans.Find("Add_1/Img_2").GetComponent<Image>();
        _leftPropImg[1] = _propsTrans.Find("Add_1/Img_3").GetComponent<Image>();
        _rightPropImg[0] = _propsTrans.Find("Add_2/Img_2").GetComponent<Image>();
        _rightPropImg[1] = _propsTrans.Find("Add_2/Img_3").GetComponent<Image>();

        InitData();
        AddEventListener();
    }

    protected override void OnShow()
    {
        // No redraw happens here; the UI updates only when notifySuitcaseInfo arrives.
        GameModel.Ins.RequestSuitcaseInfo();
    }

    protected override void OnDispose()
    {
        RemoveEventListener();
    }

    #endregion

    #region 商定义方法

    private void InitData()
    {
        _gotoBagData = new GotoBagData();
        
    }

    #endregion

    #region 事件处理

    private void OnClose()
    {
        PixelRoot.GetInstance().CancelPanel(ModuleType.SUITCASE_PANEL);
    }

    private void OnFood()
    {
        // The last two arguments are the slot index into _itemIdArr and a per-slot value: 0 for
        // food, 2 for blessing, 1 for both props.
        _gotoBagData.SetData(ModuleType.SUITCASE_PANEL, _itemIdArr, 0, 0);
        PixelRoot.GetInstance().ActivePanel(ModuleType.BAG_PANEL, _gotoBagData);
    }

    private void OnBlessing()
    {
        _gotoBagData.SetData(ModuleType.SUITCASE_PANEL, _itemIdArr, 1, 2);
        PixelRoot.GetInstance().ActivePanel(ModuleType.BAG_PANEL, _gotoBagData);
    }

    private void OnLeftProp()
    {
        _gotoBagData.SetData(ModuleType.SUITCASE_PANEL, _itemIdArr, 2, 1);
        PixelRoot.GetInstance().ActivePanel(ModuleType.BAG_PANEL, _gotoBagData);
    }

    private void OnRightProp()
    {
        _gotoBagData.SetData(ModuleType.SUITCASE_PANEL, _itemIdArr, 3, 1);
        PixelRoot.GetInstance().ActivePanel(ModuleType.BAG_PANEL, _gotoBagData);
    }
    private void OnCancel()
    {
       
        // A fresh array holds four zeros, so every slot is requested as empty; the icons change
        // only when a later notifySuitcaseInfo arrives.
        int[] itemIdArr = new int[4];
        GameModel.Ins.RequestAddItemToSuitcase(itemIdArr);
    }

    /// <summary>
    /// Needs _suitcaseData to be set first; it is only called from OnNotifySuitcaseInfo after that
    /// assignment.
    /// </summary>
    private void RefreshSuitcase()
    {
        if (_suitcaseData.Food == null)
        {
            _foodImg[1].transform.SetActiveByScale(false);
        }
        else
        {
            _foodImg[1].transform.SetActiveByScale(true);
            _foodImg[1].SetImage(_suitcaseData.Food.def.Icon);
        }
        // This indicator depends only on the bag's food count, not on whether the slot is filled.
        _foodImg[0].transform.SetActiveByScale(GameModel.Ins.bagData.FoodDic.Count != 0);

        if (_suitcaseData.Blessing == null)
        {
            _blessingImg[1].transform.SetActiveByScale(false);
        }
        else
        {
            _blessingImg[1].transform.SetActiveByScale(true);
            _blessingImg[1].SetImage(_suitcaseData.Blessing.def.Icon);
        }
        _blessingImg[0].transform.SetActiveByScale(GameModel.Ins.bagData.BlessingDic.Count != 0);

        if (_suitcaseData.LeftProp == null)
        {
            _leftPropImg[1].transform.SetActiveByScale(false);
        }
        else
        {
            _leftPropImg[1].transform.SetActiveByScale(true);
            _leftPropImg[1].SetImage(_suitcaseData.LeftProp.def.Icon);
        }
        _leftPropImg[0].transform.SetActiveByScale(GameModel.Ins.bagData.PropsDic.Count != 0);

        if (_suitcaseData.RightProp == null)
        {
            _rightPropImg[1].transform.SetActiveByScale(false);
        }
        else
        {
            _rightPropImg[1].transform.SetActiveByScale(true);
            _rightPropImg[1].SetImage(_suitcaseData.RightProp.def.Icon);
        }
        // Both prop slots check the same PropsDic, so their indicators always match.
        _rightPropImg[0].transform.SetActiveByScale(GameModel.Ins.bagData.PropsDic.Count != 0);
    }

    private void OnNotifySuitcaseInfo(BaseEvent evt)
    {
        // Notifications that arrive while hidden are dropped, so the cached IDs can be stale until
        // OnShow triggers a fresh request.
        if (!IsHide)
        {
            _suitcaseData = GameModel.Ins.suitcaseData;
            // An empty slot becomes 0; otherwise the item definition's ID is stored, e.g. Food
            // null gives _itemIdArr[0] = 0.
            _itemIdArr[0] = _suitcaseData.Food == null ? 0 : _suitcaseData.Food.def.ID;
            _itemIdArr[1] = _suitcaseData.Blessing == null ? 0 : _suitcaseData.Blessing.def.ID;
            _itemIdArr[2] = _suitcaseData.LeftProp == null ? 0 : _suitcaseData.LeftProp.def.ID;
            _itemIdArr[3] = _suitcaseData.RightProp == null ? 0 : _suitcaseData.RightProp.def.ID;
            RefreshSuitcase();
        }
    }

    private void OnMoleStateChanged(BaseEvent evt)
    {
        switch (MoleModel.Ins.state)
        {
            // Idle leaves the panel open; any other state value not listed here is also ignored.
            case (int)MoleState.Idle:
                break;
            case (int)MoleState.Playing:
            case (int)MoleState.Loading:
                PixelRoot.GetInstance().CancelPanel(ModuleType.SUITCASE_PANEL);
                break;
        }
    }
    #endregion

    #region 事件监听

    private void AddEventListener()
    {
        _closeBtn.onClick.AddListener(OnClose);
        _foodBtn.onClick.AddListener(OnFood);
        _blessingBtn.onClick.AddListener(OnBlessing);
        _leftPropBtn.onClick.AddListener(OnLeftProp);
        _rightPropBtn.onClick.AddListener(OnRightProp);
        _cancelBtn.onClick.AddListener(OnCancel);
        
        GameModel.Ins.AddEventListener("notifySuitcaseInfo", OnNotifySuitcaseInfo);
        MoleModel.Ins.AddEventListener(MoleEvent.MOLE_STATE_CHANGED, OnMoleStateChanged);
    }

    private void RemoveEventListener()
    {
        _closeBtn.onClick.RemoveListener(OnClose);
        _foodBtn.onClick.RemoveListener(OnFood);
        _blessingBtn.onClick.RemoveListener(OnBlessing);
        _leftPropBtn.onClick.RemoveListener(OnLeftProp);
        _rightPropBtn.onClick.RemoveListener(OnRightProp);
        _cancelBtn.onClick.RemoveListener(OnCancel);

        GameModel.Ins.RemoveEventListener("notifySuitcaseInfo", OnNotifySuitcaseInfo);
        MoleModel.Ins.RemoveEventListener(MoleEvent.MOLE_STATE_CHANGED, OnMoleStateChanged);
    }

    #endregion
}
