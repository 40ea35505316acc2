/// <summary>
/// One animation of a unit: clip name and the container offset used with it.
/// </summary>
public class UnitAniData
{
    public string aniName;
    public float posX;
    public float posY;
}
