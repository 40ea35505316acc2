/// <summary>
/// Event names the painting systems broadcast and ModuleGamePlay listens to.
/// </summary>
public static class ECSGlobal
{
	/// <summary>
	/// Each value is its own name. Senders and listeners match on this string, so any change must
	/// be made on both sides.
	/// </summary>
	public const string EVENT_PAINT_GRID = "EVENT_PAINT_GRID";
	public const string EVENT_VIEW_SIZE_CHANGED = "EVENT_VIEW_SIZE_CHANGED";
	public const string EVENT_PAINTER_DRAGED = "EVENT_PAINTER_DRAGED";
	/// <summary>
	/// The three magnifier events cover opening it, moving it and closing it.
	/// </summary>
	public const string EVENT_ENABLE_MAGNIFIER = "EVENT_ENABLE_MAGNIFIER";
	public const string EVENT_MOVE_MAGNIFIER = "EVENT_MOVE_MAGNIFIER";
	public const string EVENT_DISABLE_MAGNIFIER = "EVENT_DISABLE_MAGNIFIER";
	public const string EVENT_SELECT_BRUSH = "EVENT_SELECT_BRUSH";
	public const string EVENT_HIGHLIGHT_GRID = "EVENT_HIGHLIGHT_GRID";
	public const string EVENT_GAME_OVER = "EVENT_GAME_OVER";
}
