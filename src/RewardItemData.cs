/// <summary>
/// One received item shown in the reward dialog's item grid.
/// </summary>
public class RewardItemData : UIScrollItemData
{
    public ItemData itemData;

    public RewardItemData(ItemData data)
    {
        itemData = data;
    }
}
