/*
 * Loads the shop table on first use into a dictionary keyed by item id, then serves lookups and
 * builds the shop screen's data. Defs parses the rows only once, and GetDef, GetDefList and
 * GetShopDataDic all go through it.
 */
using System.Collections.Generic;

/// <summary>
/// Shop table, Resources/Config/Shop.txt: ID (item id), Cost, Limited, PosID.
/// </summary>
public static class ShopConfig
{
    private static Dictionary<int, ShopDef> _defs;

    private static Dictionary<int, ShopDef> Defs
    {
        get
        {
            if (_defs == null)
            {
                var defs = new Dictionary<int, ShopDef>();
                // The table is built in a local and assigned last, so a parse exception leaves
                // _defs null and the next access tries again.
                foreach (var row in ConfigTable.Read("Shop"))
                {
                    var def = new ShopDef();
                    def.ID = int.Parse(row[0]);
                    def.Cost = int.Parse(row[1]);
                    def.Limited = int.Parse(row[2]);
                    def.PosID = int.Parse(row[3]);
                    // With duplicate IDs, the later row replaces the earlier one.
                    defs[def.ID] = def;
                }
                _defs = defs;
            }
            return _defs;
        }
    }

    public static ShopDef GetDef(int id)
    {
        ShopDef def;
        return Defs.TryGetValue(id, out def) ? def : null;
    }

    public static ICollection<ShopDef> GetDefList()
    {
        return Defs.Values;
    }

    /// <summary>
    /// A new dictionary each call: every good, state 0, with the held count from the bag.
    /// </summary>
    public static Dictionary<int, ShopData> GetShopDataDic()
    {
        var bag = SingletonBase<GameModel>.Ins.bagData;
        var dic = new Dictionary<int, ShopData>();
        foreach (var def in Defs.Values)
        {
            // With no bag yet, every held count is 0.
            dic.Add(def.ID, new ShopData(def, bag == null ? 0 : bag.GetItemCount(def.ID), 0));
        }
        return dic;
    }
}
