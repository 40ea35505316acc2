/// <summary>
/// Payload carrying the horizontal and vertical drag amounts.
/// </summary>
public class EventPainterDraged
{
	public float dragedX;
	public float dragedY;
}
