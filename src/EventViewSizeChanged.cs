/// <summary>
/// Payload carrying the amount the view size changed by.
/// </summary>
public class EventViewSizeChanged
{
	public float sizeChangedValue;
}
