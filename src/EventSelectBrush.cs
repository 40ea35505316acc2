/// <summary>
/// Payload carrying the id of the brush to select.
/// </summary>
public class EventSelectBrush
{
	public int brushID;
}
