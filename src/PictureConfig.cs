using System.Collections.Generic;

/// <summary>
/// Picture types table, Resources/Config/Picture.txt: ID, Name. Each type has PixelData/ID* files.
/// </summary>
public static class PictureConfig
{
    private static List<int> _typeIDs;

    public static List<int> GetAllTypeIDs()
    {
        if (_typeIDs == null)
        {
            var ids = new List<int>();
            foreach (var row in ConfigTable.Read("Picture"))
            {
                ids.Add(int.Parse(row[0]));
            }
            _typeIDs = ids;
        }
        return _typeIDs;
    }
}
