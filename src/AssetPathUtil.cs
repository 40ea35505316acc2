// Resources paths of the game's views.
public static class AssetPathUtil
{
    public static string GetPixelPic(int typeID)
    {
        return "PixelData/" + typeID;
    }

    public static string GetPixelNumPic(int typeID)
    {
        // The number art shares the picture's folder, so type 5 gives PixelData/5n.
        return "PixelData/" + typeID + "n";
    }

    public static string GetModel(string name)
    {
        return "Model/" + name;
    }

    public static string GetTutorialPath(string name)
    {
        return "Tutorial/" + name;
    }
}
