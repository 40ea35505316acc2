/*
 * One page of the reward viewer. It shows either a grid of reward items in a nested scroll view or
 * a single picture. FinalizeUI picks the item view when itemDataList is set and the picture view
 * otherwise, hiding the other view by scale. The item view is resized to one or two grid rows and
 * can scroll vertically only when the items overflow two full rows. Grid metrics are read once
 * from the GridLayoutGroup in GetUI.
 */
using commonproto;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RewardPage : UIScrollItem<RewardPageData>
{
    //道具背景
    RectTransform _itemView;
    //图片背景
    RectTransform _pictureView;

    GameObject _itemTemplete;
    //滚动条
    ScrollRect _itemScrollRect;
    //Grid布局
    GridLayoutGroup _itemGrid;
    //奖励图片
    RawImage _pictureIcon;

    UIScrollViewControl<RewardItem, RewardItemData> _itemScrollViewControl;

    int _columnCount;
    float _itemHeight;
    float _itemSpaceY;

    //行数限制
    int _minRowCount = 1;
    int _maxRowCount = 2;

    List<RewardItemData> _rewardItemDataList;

    public override void GetUI()
    {
        _itemView = _trans.Find("ItemView") as RectTransform;
        _pictureView = _trans.Find("PictureView") as RectTransform;

        _itemTemplete = _itemView.Find("Item").gameObject;
        _itemScrollRect = _itemView.GetComponent<ScrollRect>();
        _itemGrid = _itemScrollRect.content.GetComponent<GridLayoutGroup>();
        _pictureIcon = _pictureView.Find("Icon").GetComponent<RawImage>();
        
        // InitData reads the grid's constraintCount, so the grid must use a fixed column count.
        InitData();
    }

    private void InitData()
    {
        _itemScrollViewControl = new UIScrollViewControl<RewardItem, RewardItemData>(_itemScrollRect, _itemTemplete);
        _columnCount = _itemGrid.constraintCount;
        _itemHeight = _itemGrid.cellSize.y;
        _itemSpaceY = _itemGrid.spacing.y;
        _rewardItemDataList = new List<RewardItemData>();
    }

    public override void FinalizeUI()
    {
        // A page built from the picture constructor leaves itemDataList null, so this check
        // decides the view.
        if (_data.itemDataList != null)
        {
            FinalizeItemView();
        }
        else if (_data.pictureData != null)
        {
            FinalizePictureView();
        }
    }

    private void FinalizeItemView()
    {
        TransUtils.SetActiveByScale(_itemView, true, 1f);
        TransUtils.SetActiveByScale(_pictureView, false, 1f);
        // This cell is reused for other pages, so the wrapper list is rebuilt each time.
        _rewardItemDataList.Clear();
        for (int i = 0; i < _data.itemDataList.Count; i++)
        {
            _rewardItemDataList.Add(new RewardItemData(_data.itemDataList[i]));
        }
        _itemScrollViewControl.PopulateScrollView(_rewardItemDataList, true);

        int itemCount = _rewardItemDataList.Count;
        // Integer division rounds rows up. With 4 columns: 5 items give 4/4+1 = 2 rows, 9 items
        // give 3 clamped to 2, and 0 items give -1/4+1 = 1.
        int rowCount = Mathf.Clamp((itemCount - 1) / _columnCount + 1, _minRowCount, _maxRowCount);
        // Rows plus the gaps between them. For example, 2 rows of 100 with spacing 10 give 210.
        float height = rowCount * _itemHeight + (rowCount - 1) * _itemSpaceY;

        _itemView.sizeDelta = new Vector2(_itemView.sizeDelta.x, height);
        // Scrolling turns on only past two full rows. With 4 columns, 9 items scroll and 8 do not.
        _itemScrollRect.vertical = itemCount > _maxRowCount * _columnCount;
    }

    private void FinalizePictureView()
    {
        TransUtils.SetActiveByScale(_itemView, false, 1f);
        TransUtils.SetActiveByScale(_pictureView, true, 1f);
        _pictureIcon.texture = _data.pictureData.pixelBaseData.pic;
        // Sizes the image to the texture's own pixel size.
        _pictureIcon.SetNativeSize();
    }
}
