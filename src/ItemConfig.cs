/*
 * Builds the id-to-definition map from the Item table on first use and answers every later lookup
 * from that cached map. Fields are read by position, so the columns must stay in their table
 * order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Items table, Resources/Config/Item.txt: ID, Name, Type (ItemType name), Icon, Desc.
/// </summary>
public static class ItemConfig
{
    private static Dictionary<int, ItemDef> _defs;

    private static Dictionary<int, ItemDef> Defs
    {
        get
        {
            if (_defs == null)
            {
                var defs = new Dictionary<int, ItemDef>();
                foreach (var row in ConfigTable.Read("Item"))
                {
                    var def = new ItemDef();
                    // A non-numeric ID or an unknown Type name throws here. Because _defs is still
                    // null, the next access rereads the table.
                    def.ID = int.Parse(row[0]);
                    def.Name = row[1];
                    def.Type = (ItemType)Enum.Parse(typeof(ItemType), row[2]);
                    def.Icon = row[3];
                    def.Desc = row[4];
                    // A duplicate ID keeps the later row.
                    defs[def.ID] = def;
                }
                // Set only after every row has parsed, so no half-filled table is ever cached.
                _defs = defs;
            }
            return _defs;
        }
    }

    public static ItemDef GetDef(int id)
    {
        ItemDef def;
        return Defs.TryGetValue(id, out def) ? def : null;
    }

    public static ICollection<ItemDef> GetDefList()
    {
        return Defs.Values;
    }
}
