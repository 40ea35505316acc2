/// <summary>
/// Payload carrying one grid position: the cell, the hit point and the screen point.
/// </summary>
public class EventMagnifier
{
	public GridInfoPos gridInfoPos;
}
