using LibraEx.UnityComponents;

/// <summary>
/// One cell of the reward item grid, drawn by an ItemIcon bound to the cell's ComIcon.
/// </summary>
public class RewardItem : UIScrollItem<RewardItemData>
{
    ComIcon _comIcon;
    ItemIcon _itemIcon;

    public override void GetUI()
    {
        _comIcon = _trans.GetComponent<ComIcon>();
        if (_comIcon == null)
        {
            _comIcon = _trans.gameObject.AddComponent<ComIcon>();
        }
    }

    public override void FinalizeUI()
    {
        if (_itemIcon != null)
        {
            _itemIcon.OnDestroy();
        }
        _itemIcon = new ItemIcon(_data.itemData);
        _itemIcon.comIcon = _comIcon;
        _itemIcon.OnView();
    }

    public override void OnDispose()
    {
        if (_itemIcon != null)
        {
            _itemIcon.OnDestroy();
            _itemIcon = null;
        }
    }
}
