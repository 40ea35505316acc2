public class ItemData
{
    // null for an id the items table does not know
    public ItemDef def;
    public int count;

    public ItemData(int id, int count)
    {
        def = ItemConfig.GetDef(id);
        this.count = count;
    }
}
