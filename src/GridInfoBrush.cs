/// <summary>
/// 格子颜色信息: the colour the cell should get and the one it has (0 = none).
/// </summary>
public struct GridInfoBrush
{
	public int targetBrushID;
	public int currBrushID;
}
