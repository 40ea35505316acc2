/*
 * Builds the shop catalog keyed by shop id. Reset starts from every entry in ShopConfig's
 * dictionary. It then overlays one entry for each server shopinfo that has a ShopDef, setting
 * state -1 once the bought count reaches a nonzero Limited and 0 otherwise. Replace applies the
 * same rule to a single id that is already present. The owned count comes from the bag.
 * SortedShopDataDic rebuilds a copy ordered by def.PosID each time it is read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BattleClientProto;

public class MallData
{
    private Dictionary<int, ShopData> _shopDataDic = new Dictionary<int, ShopData>();
    private Dictionary<int, ShopData> _sortedShopDataDic = new Dictionary<int, ShopData>();

    public void Reset(SCGetAllShopInfo_0x3144 msg)
    {
        // The clear has to come first, because SetShopData uses Add, which throws on keys that are
        // already present.
        ClearData();
        SetShopData();
        if (msg == null || msg.shopinfo == null)
        {
            return;
        }
        foreach (var item in msg.shopinfo)
        {
            ShopDef shopDef = ShopConfig.GetDef((int)item.shopid);
            // The count is looked up in the bag by the shop id before the def is checked.
            int count = SingletonBase<GameModel>.Ins.bagData.GetItemCount((int)item.shopid);
            if (shopDef != null)
            {
                ShopData data;
                // Limited 0 means no limit, so state stays 0. With Limited 3, a count of 3 or more
                // gives -1, which ShopItem shows as sold out and ShopPanel will not offer for
                // purchase.
                if (shopDef.Limited != 0 && shopDef.Limited <= item.count)
                {
                    data = new ShopData(shopDef, count, -1);
                }
                else
                {
                    data = new ShopData(shopDef, count, 0);
                }
                // Removing and then adding replaces the config entry. Remove does nothing if the
                // key is absent.
                _shopDataDic.Remove((int)item.shopid);
                _shopDataDic.Add((int)item.shopid, data);
            }
        }
    }

    public void Replace(SCSyncShopCount_0x3148 msg)
    {
        if (msg == null)
        {
            return;
        }
        // Ids not loaded by Reset are ignored, so Reset must run before any sync.
        if (_shopDataDic.ContainsKey((int)msg.shopid))
        {
            ShopDef shopDef = ShopConfig.GetDef((int)msg.shopid);
            int count = SingletonBase<GameModel>.Ins.bagData.GetItemCount((int)msg.shopid);
            if (shopDef != null)
            {
                ShopData data;
                if (shopDef.Limited != 0 && shopDef.Limited <= msg.count)
                {
                    data = new ShopData(shopDef, count, -1);
                }
                else
                {
                    data = new ShopData(shopDef, count, 0);
                }
                _shopDataDic.Remove((int)msg.shopid);
                _shopDataDic.Add((int)msg.shopid, data);
            }
        }
    }

    private void ClearData()
    {
        _shopDataDic.Clear();
    }

    private void SetShopData()
    {
        foreach (KeyValuePair<int, ShopData> item in ShopConfig.GetShopDataDic())
        {
            _shopDataDic.Add(item.Key, item.Value);
        }
    }

    public Dictionary<int, ShopData> ShopDataDic
    {
        get { return _shopDataDic; }
    }

    public Dictionary<int, ShopData> SortedShopDataDic
    {
        get
        {
            // The same dictionary instance is cleared and refilled on every read. Callers must not
            // keep its contents across reads.
            _sortedShopDataDic.Clear();
            var sortedDict = from entry in _shopDataDic orderby entry.Value.def.PosID select entry;
            foreach (var pair in sortedDict)
            {
                _sortedShopDataDic.Add(pair.Key, pair.Value);
            }
            return _sortedShopDataDic;
        }
    }
}
