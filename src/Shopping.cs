/*
 * Purchase confirmation dialog on the shop's Confirm object. ShopPanel adds it and calls Init once
 * to find the child widgets and hook the three buttons. SetData is then called for each chosen
 * product to fill in the icon, name and held count. Agree sends RequestShopping with the def ID
 * and hides the dialog, while refuse and close only hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shopping : MonoBehaviour
{
    Transform _mainUI;
    Image _icon;
    Text _name;
    Text _count;
    Button _agreeBtn;
    Button _refuseBtn;
    Button _closeBtn;

    ShopData _itemData;

    public void Init()
    {
        _mainUI = transform;
        _icon = _mainUI.Find("ConfirmBg/Icon").GetComponent<Image>();
        _name = _mainUI.Find("ConfirmBg/Name").GetComponent<Text>();
        _count = _mainUI.Find("ConfirmBg/Count").GetComponent<Text>();
        _agreeBtn = _mainUI.Find("ConfirmBg/Agree").GetComponent<Button>();
        _refuseBtn = _mainUI.Find("ConfirmBg/Refuse").GetComponent<Button>();
        _closeBtn = _mainUI.Find("ConfirmBg/Close").GetComponent<Button>();
        AddEventListener();
    }

    public void SetData(ShopData data)
    {
        _itemData = data;
        // The widgets are read in FinalizeUI, so Init must have run first.
        FinalizeUI();
    }

    private void FinalizeUI()
    {
        _name.text = _itemData.name;
        // Shows the ShopData count, which MallData takes from the bag.
        _count.text = string.Format("（持有量：{0}）", _itemData.count);
        Libra.Util.PNGs.SetImage(_icon, _itemData.icon);
    }

    private void OnAgreeBtnClick(GameObject kGo)
    {
        // The result comes back through GameModel as notifyShoppingResultInfo, which ShopPanel
        // turns into a prompt.
        SingletonBase<GameModel>.Ins.RequestShopping((uint)_itemData.def.ID);
        this.gameObject.SetActive(false);
    }

    private void OnRefuseBtnClick(GameObject kGo)
    {
        this.gameObject.SetActive(false);
    }

    private void OnCloseBtnClick(GameObject kGo)
    {
        this.gameObject.SetActive(false);
    }

    private void AddEventListener()
    {
        // Handlers are assigned rather than added, so each button keeps only one handler even if
        // Init runs again.
        EventTriggerListener.Get(_agreeBtn.gameObject).onClick = OnAgreeBtnClick;
        EventTriggerListener.Get(_refuseBtn.gameObject).onClick = OnRefuseBtnClick;
        EventTriggerListener.Get(_closeBtn.gameObject).onClick = OnCloseBtnClick;
    }
}
