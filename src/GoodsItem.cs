/*
 * One shop page in the scroll view. GetUI binds ShopPanel.SinglePageMaxItem slots from children
 * named Item_1 upward, FinalizeUI gives each slot its ShopData and the shared dispatcher, and
 * OnDispose releases the slots.
 */
using UnityEngine;

public class GoodsItem : UIScrollItem<GoodsItemData>
{
    ShopItem[] _itemArr;
    public override void GetUI()
    {
        _itemArr = new ShopItem[ShopPanel.SinglePageMaxItem];
        for (int i = 0; i < _itemArr.Length; i++)
        {
            _itemArr[i] = new ShopItem(_trans.Find("Item_" + (i + 1)));
        }
    }

    public override void FinalizeUI()
    {
        for (int i = 0; i < _itemArr.Length; i++)
        {
            // Slots beyond the list get null, and ShopItem hides a slot whose data is null.
            ShopData shopData = i < _data.shopDataList.Count ? _data.shopDataList[i] : null;
            _itemArr[i].SetData(_data.dispatcher, shopData);
        }
    }

    public override void OnDispose()
    {
        for (int i = 0; i < _itemArr.Length; i++)
        {
            _itemArr[i].Dispose();
            _itemArr[i] = null;
        }
        _itemArr = null;
    }
}
