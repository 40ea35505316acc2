/// <summary>
/// A good as the shop shows it: count = held in the bag, state 0 = on sale, -1 = sold out.
/// </summary>
public class ShopData
{
    public ShopDef def;
    public int count;
    public int state;
    public string name;
    public string desc;
    public string icon;

    public ShopData(ShopDef def, int count, int state)
    {
        this.def = def;
        this.count = count;
        this.state = state;
        var item = ItemConfig.GetDef(def.ID);
        if (item != null)
        {
            name = item.Name;
            desc = item.Desc;
            icon = item.Icon;
        }
    }
}
