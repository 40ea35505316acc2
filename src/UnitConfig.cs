using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Unit animations table, Resources/Config/UnitAni.txt: UnitID, AniName, PosX, PosY.
/// </summary>
public static class UnitConfig
{
    private static Dictionary<int, List<UnitAniData>> _aniDic;

    /// <summary>
    /// The animations of one unit in table order; null for a unit the table does not know.
    /// </summary>
    public static List<UnitAniData> GetAniData(int unitId)
    {
        if (_aniDic == null)
        {
            _aniDic = new Dictionary<int, List<UnitAniData>>();
            foreach (var row in ConfigTable.Read("UnitAni"))
            {
                int id = int.Parse(row[0]);
                List<UnitAniData> list;
                if (!_aniDic.TryGetValue(id, out list))
                {
                    list = new List<UnitAniData>();
                    _aniDic.Add(id, list);
                }
                var data = new UnitAniData();
                data.aniName = row[1];
                data.posX = float.Parse(row[2], CultureInfo.InvariantCulture);
                data.posY = float.Parse(row[3], CultureInfo.InvariantCulture);
                list.Add(data);
            }
        }
        List<UnitAniData> result;
        return _aniDic.TryGetValue(unitId, out result) ? result : null;
    }
}
