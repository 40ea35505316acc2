/// <summary>
/// One row of the items table, filled in column by column by ItemConfig.
/// </summary>
public class ItemDef
{
    public int ID;
    public string Name;
    public ItemType Type;
    public string Icon;
    public string Desc;
}
