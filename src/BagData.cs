/*
 * Keeps item counts keyed by id and sorts them into four dictionaries, one per item kind. Reset
 * and SetItemCount both change _counts and then call Rebuild. Rebuild rebuilds every kind
 * dictionary from scratch, so after either call the public dictionaries match the counts.
 */
using System.Collections.Generic;
using BattleClientProto;

/// <summary>
/// The player's items by kind, each dictionary in id order; count 0 removes an item.
/// </summary>
public class BagData
{
    /// <summary>
    /// Holds positive counts only. An id the items table does not know keeps its count here but
    /// appears in no kind dictionary.
    /// </summary>
    private SortedDictionary<int, int> _counts = new SortedDictionary<int, int>();
    private Dictionary<int, ItemData> _foodDic = new Dictionary<int, ItemData>();
    private Dictionary<int, ItemData> _propsDic = new Dictionary<int, ItemData>();
    private Dictionary<int, ItemData> _blessingDic = new Dictionary<int, ItemData>();
    private Dictionary<int, ItemData> _specialtyDic = new Dictionary<int, ItemData>();

    public void Reset(SCGetAllItems_0x3132 msg)
    {
        // A null message empties the bag.
        _counts.Clear();
        if (msg != null)
        {
            foreach (var item in msg.items)
            {
                // Zero counts from the server are dropped, so GetItemCount returns 0 for those
                // items.
                if (item.count > 0)
                {
                    _counts[(int)item.itemid] = (int)item.count;
                }
            }
        }
        Rebuild();
    }

    public void SetItemCount(int id, int count)
    {
        if (count > 0)
        {
            _counts[id] = count;
        }
        else
        {
            _counts.Remove(id);
        }
        Rebuild();
    }

    public int GetItemCount(int id)
    {
        int count;
        return _counts.TryGetValue(id, out count) ? count : 0;
    }

    private void Rebuild()
    {
        _foodDic.Clear();
        _propsDic.Clear();
        _blessingDic.Clear();
        _specialtyDic.Clear();
        foreach (var pair in _counts)
        {
            var data = new ItemData(pair.Key, pair.Value);
            // Unknown ids are skipped, so GetItemCount can report a count for an item that no tab
            // shows.
            if (data.def == null)
            {
                continue;
            }
            switch (data.def.Type)
            {
                case ItemType.Food: _foodDic.Add(pair.Key, data); break;
                case ItemType.Prop: _propsDic.Add(pair.Key, data); break;
                case ItemType.Blessing: _blessingDic.Add(pair.Key, data); break;
                case ItemType.Specialty: _specialtyDic.Add(pair.Key, data); break;
            }
        }
    }

    public Dictionary<int, ItemData> FoodDic { get { return _foodDic; } }
    public Dictionary<int, ItemData> PropsDic { get { return _propsDic; } }
    public Dictionary<int, ItemData> BlessingDic { get { return _blessingDic; } }
    public Dictionary<int, ItemData> SpecialtyDic { get { return _specialtyDic; } }
}
