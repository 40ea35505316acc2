using BattleClientProto;

/// <summary>
/// A picture of the album: logicID = profile id, state nonzero = finished. Needs the base data of
/// its type and its local pixels loaded in PixelUtil.
/// </summary>
public class PictureData
{
    public int logicID;
    public int state;
    public PixelBaseData pixelBaseData;
    public PixelLocalData pixelLocalData;

    public PictureData(pictureinfo info)
    {
        logicID = (int)info.uniqueid;
        state = (int)info.state;
        pixelBaseData = PixelUtil.GetBaseData((int)info.type);
        pixelLocalData = PixelUtil.GetLocalData(logicID);
    }

    public PictureData(int id)
    {
        var profile = PixelUtil.GetProfile(id);
        logicID = id;
        state = profile.finish ? 1 : 0;
        pixelBaseData = PixelUtil.GetBaseData(profile.typeID);
        pixelLocalData = PixelUtil.GetLocalData(id);
    }
}
