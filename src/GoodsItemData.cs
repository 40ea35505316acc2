/*
 * Holds the ShopData list for one shop page, which ShopPanel pads with nulls, and the dispatcher
 * that its slots report to.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoodsItemData : UIScrollItemData
{
    public List<ShopData> shopDataList;
    public UISelectDispatcher dispatcher;
    
    public GoodsItemData()
    {
        shopDataList = new List<ShopData>();
    }

    public void AddData(ShopData data)
    {
        shopDataList.Add(data);
    }
}
