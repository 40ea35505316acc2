/// <summary>
/// 格子坐标信息: x/y are the cell, world* the hit point, mouse* the screen point.
/// == and != compare the cell only.
/// </summary>
public struct GridInfoPos
{
	public int x;
	public int y;
	public float worldX;
	public float worldY;
	public float mouseX;
	public float mouseY;

	public static bool operator ==(GridInfoPos a, GridInfoPos b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(GridInfoPos a, GridInfoPos b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is GridInfoPos && (GridInfoPos)obj == this;
	}

	public override int GetHashCode()
	{
		return x << 16 ^ y;
	}
}
