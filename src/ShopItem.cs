/*
 * One product slot within a shop page, bound to its child widgets. SetData registers the slot's
 * UISelectBase with the panel's dispatcher and stores the ShopData on it, so selecting the slot
 * reports that data. FinalizeUI hides the slot for null data and otherwise shows the name, cost
 * and icon, plus the sold-out label when state is nonzero.
 */
using Libra.Util;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem
{
    Transform _trans;

    Image _selected;
    Image _food;
    Text _name;
    Text _money;
    Text _soldOut;

    UISelectBase _selectBase;
    ShopData _itemData;

    public ShopItem(Transform trans)
    {
        _trans = trans;
        _selected = _trans.Find("Selected").GetComponent<Image>();
        _food = _trans.Find("Food").GetComponent<Image>();
        _name = _trans.Find("Name").GetComponent<Text>();
        _money = _trans.Find("Price/Money").GetComponent<Text>();
        _soldOut = _trans.Find("SoldOut").GetComponent<Text>();
        _selectBase = _trans.GetComponent<UISelectBase>();
        // The selection highlight starts hidden.
        TransUtils.SetActiveByScale(_selected.transform, false);
        AddEventListener();
    }

    public void Dispose()
    {
        RemoveEventListener();
    }

    public void SetData(UISelectDispatcher dispatcher, ShopData data)
    {
        _itemData = data;
        // An empty slot is still registered, but it carries null, which ShopPanel ignores because
        // null is not ShopData.
        _selectBase.RegisterDispatcher(dispatcher);
        _selectBase.SetData(data);
        FinalizeUI();
    }

    private void FinalizeUI()
    {
        if (_itemData == null)
        {
            TransUtils.SetActiveByScale(_trans, false);
            return;
        }
        TransUtils.SetActiveByScale(_trans, true);
        _name.text = _itemData.name;
        _money.text = _itemData.def.Cost.ToString();
        // Any nonzero state, such as MallData's -1, counts as sold out.
        _soldOut.gameObject.SetActive(_itemData.state != 0);
        PNGs.SetImage(_food, _itemData.icon);
    }

    private void AddEventListener()
    {
    }

    private void RemoveEventListener()
    {
    }
}
