/*
 * Keeps a ScrollRect's content in step with a data list by reusing item controllers.
 * PopulateScrollView stores the list and calls BuildList, which grows the active list from the
 * pool (or from new clones of the template when the pool is empty) or shrinks it into the pool,
 * then rebinds every active item in index order. The scroll position then resets through the snap
 * component if present, or by zeroing the content's anchored position. Dispose runs every item's
 * hook and nulls both lists, so the instance can't be populated again.
 */
using System.Collections.Generic;
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIScrollView  组件
/// </summary>
/// <typeparam name="I">子对象的控制类(UIScrollItem<>)</typeparam>
/// <typeparam name="D">子对象的数据类型</typeparam>
public class UIScrollViewControl<I,D> where I : UIScrollItem<D>, new() where D : UIScrollItemData {

    private ScrollRect _scrollRect;                                     //当前组件关联的 ScrollRect
    private GameObject _templeteItem;                                   //当前组件关联的 scroll Item
    private RectTransform _contentTrans;
    private ScrollRectHorizontalSnap _snap;                             //挂载在 ScrollView下的 自定义的对齐组件
    private List<D> _dataList;                                          //_dataList 记录子对象数量
    private List<I> _curItemList;                                       //当前一行中的item 列表
    private List<I> _poolItemList;                                      //池子中的 item 列表
    private int _curItemCount;                                          //当前 行的子物体数量，用于数量的变化

    public UIScrollViewControl(ScrollRect scrollRect, GameObject templeteItem) {
        _scrollRect = scrollRect;
        _templeteItem = templeteItem;

        InitData();

    }

    private void InitData() {
        _contentTrans = _scrollRect.content;
        _snap = _scrollRect.GetComponent<ScrollRectHorizontalSnap>();
        _curItemList = new List<I>();
        _poolItemList = new List<I>();
        // The template stays hidden; clones start inactive too, until OnConstruct activates them.
        _templeteItem.SetActive(false);
    }

    private GameObject CloneObject(GameObject obj) {
        GameObject newItem = MonoBehaviour.Instantiate(obj) as GameObject;
        newItem.transform.SetParent(_contentTrans);
        // SetParent keeps world position by default, and these lines then copy the template's
        // world position, rotation and local scale onto the clone.
        newItem.transform.position = obj.transform.position;
        newItem.transform.rotation = obj.transform.rotation;
        newItem.transform.localScale = obj.transform.localScale;
        return newItem;
    }

    private I CreateItem() {
        GameObject obj = CloneObject(_templeteItem.gameObject);
        I item = new I();
        // The ScrollRect's own transform serves as the pool parent, so collected items sit outside
        // the content.
        item.Init(obj, _scrollRect.transform, _contentTrans);
        return item;
    }

    private void CollectItem(I item) {
        item.OnCollect();
        _poolItemList.Add(item);
        // Always removes the first active entry, so the item passed in must be _curItemList[0], as
        // BuildList does.
        _curItemList.RemoveAt(0);
    }

    private void BuildList() {
        int curListCount = _curItemList.Count;
        int nextListCount = _dataList.Count;

        if (curListCount < nextListCount) {
            int addCount = nextListCount - curListCount;
            for (int i = 0; i < addCount; i++) {
                I newItem;
                if (_poolItemList.Count <= 0) {
                    newItem = CreateItem();
                }
                else {
                    // Pooled items are taken from the front; only when the pool is empty is a new
                    // clone made.
                    newItem = _poolItemList[0];
                    _poolItemList.RemoveAt(0);
                }
                _curItemList.Add(newItem);
            }
        }
        else {
            // Equal counts give 0 and nothing moves; e.g. 5 active items and 3 data entries send
            // the first two to the pool and reuse the other three.
            int delCount = curListCount - nextListCount;
            for (int i = 0; i < delCount; i++) {
                I item = _curItemList[0];
                CollectItem(item);
            }
        }

        // Every active item is rebound on each call, even if its data didn't change; SetParent
        // places each as the last child, so sibling order follows data index.
        for (int i = 0; i < _dataList.Count; i++) {
            I item = _curItemList[i];
            item.OnConstruct();
            item.SetData(i, _dataList[i]);
        }


    }

    /// <summary>
    /// 通过 填充ScrollView的方式，设置子对象（UIScrollItem）的 数据（UIScrollItemData）
    /// *通过UI组件属性配置时，ScrollView的 Content 为空配置
    /// </summary>
    /// <param name="dataList">子对象的数据列表</param>
    /// <param name="isResetPos">是否需要复位 ScrollView 的锚点 </param>
    public void PopulateScrollView(List<D> dataList,bool isResetPos = true) {
        this._dataList = dataList;
        _curItemCount = this._dataList.Count;
        BuildList();
        if (isResetPos) {
            if (_snap != null) {
                _snap.Reset();
            }
            else {
                // Without a snap component the content simply returns to its anchored origin.
                _contentTrans.anchoredPosition = Vector2.zero;
            }
        }

    }

    public void Dispose() {
        for (int i = 0; i < _poolItemList.Count; i++) {
            _poolItemList[i].Dispose();
        }
        _poolItemList.Clear();
        // After this, both lists are null, so any further PopulateScrollView or Dispose call
        // throws NullReferenceException.
        _poolItemList = null;

        for (int i = 0; i < _curItemList.Count; i++) {
            _curItemList[i].Dispose();
        }
        _curItemList.Clear();
        _curItemList = null;
    }


}
