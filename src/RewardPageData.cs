/*
 * Content of one reward page. The item constructor turns proto rewards into ItemData and leaves
 * pictureData null. The picture constructor leaves itemDataList null, and RewardPage uses that to
 * choose which view to show.
 */
using commonproto;
using System.Collections.Generic;
using UnityEngine;


public class RewardPageData : UIScrollItemData
{
    //道具数据列表
    public List<ItemData> itemDataList;

    //图片数据
    public PictureData pictureData;

    public RewardPageData(List<MoleRewardItem> itemList)
    {
        itemDataList = new List<ItemData>();
        for (int i = 0; i < itemList.Count; i++)
        {
            ItemData data = new ItemData((int)itemList[i].itemid, (int)itemList[i].count);
            itemDataList.Add(data);
        }
    }

    public RewardPageData(PictureData data)
    {
        pictureData = data;
    }
}
