/*
 * Base controller for one pooled scroll-list entry. Init binds the GameObject and its pool and
 * content parents and runs GetUI once. SetData stores the index and data, renames the object and
 * runs FinalizeUI. OnConstruct and OnCollect move the object between content and pool, toggling it
 * active. Subclasses fill in the three virtual hooks.
 */
using UnityEngine;

public class UIScrollItem<D> where D : UIScrollItemData
{
    private GameObject _obj;
    private Transform _pool;
    private Transform _content;
    
    private int _index;

    protected Transform _trans;
    protected D _data;

    #region 商定义方法

    public void Init(GameObject itemObj, Transform pool, Transform content)
    {
        _obj = itemObj;
        _pool = pool;
        _content = content;

        _trans = _obj.transform;

        GetUI();
    }

    public void SetData(int index, D data)
    {
        _index = index;
        _data = data;

        // Naming by index, e.g. "Item_3", makes entries easy to find in the hierarchy.
        _obj.name = "Item_" + _index;

        FinalizeUI();
    }

    public void OnConstruct()
    {
        _trans.SetParent(_content);
        _obj.SetActive(true);
    }

    public void OnCollect()
    {
        _trans.SetParent(_pool);
        _obj.SetActive(false);
    }

    public void Dispose()
    {
        OnDispose();
    }

    public virtual void GetUI()
    {
       
    }

    public virtual void FinalizeUI()
    {

    }

    public virtual void OnDispose()
    {

    }

    #endregion

    #region 属性

    public int Index
    {
        get { return _index; }
    }

    #endregion
}

public abstract class UIScrollItemData
{
}
