/*
 * Groups pictures into album pages. AlbumItemData holds one page's picture list and the shared
 * select dispatcher. AlbumItem binds that list to OnePageItemCount PictureItem slots. GetUI must
 * run before FinalizeUI, because FinalizeUI reads pictureDataList[i] for every slot; each page's
 * list therefore needs at least that many entries, padded with nulls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlbumItemData : UIScrollItemData
{
    public List<PictureData> pictureDataList;
    public UISelectDispatcher dispatcher;

    public AlbumItemData()
    {
        pictureDataList = new List<PictureData>();
    }

    public void AddData(PictureData data)
    {
        pictureDataList.Add(data);
    }
}

public class AlbumItem : UIScrollItem<AlbumItemData>
{
    private PictureItem[] _itemArr;

    public override void GetUI()
    {
        _itemArr = new PictureItem[AlbumPanel.OnePageItemCount];
        for (int i = 0; i < _itemArr.Length; i++)
        {
            // Child names are one-based, so slot 0 looks up "Item_1" and slot 5 looks up "Item_6".
            _itemArr[i] = new PictureItem(_trans.Find("Item_" + (i + 1)));
        }
    }

    public override void FinalizeUI()
    {
        for (int i = 0; i < _itemArr.Length; i++)
        {
            _itemArr[i].SetData(_data.dispatcher, _data.pictureDataList[i]);
        }
    }

    public override void OnDispose()
    {
        // Each slot is disposed first so it can remove its own listeners, then the references are
        // dropped.
        for (int i = 0; i < _itemArr.Length; i++)
        {
            _itemArr[i].Dispose();
            _itemArr[i] = null;
        }
        _itemArr = null;
    }
}
