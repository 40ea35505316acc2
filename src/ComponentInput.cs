using Libra.Runtime.ECS;
using UnityEngine;

/// <summary>
/// 输入组件: GridTouch and the panel write here; the systems read the values and the
/// triggers, which the admin turns off after each update.
/// </summary>
public class ComponentInput : LIBComponentSingleton<ComponentInput>
{
	public GridInfoPos mouseInfo;

	public LIBTrigger triggerGridClicked = new LIBTrigger();
	public bool isGridPressed;
	public float gridPressStartTime;

	public LIBTrigger triggerPainterDraged = new LIBTrigger();
	public float painterDragedX;
	public float painterDragedY;

	public LIBTrigger triggerViewSizeChanged = new LIBTrigger();
	public float viewSizeChangedValue;

	public LIBTrigger triggerBrushButtonClicked = new LIBTrigger();
	public int brushID;

	public void ClickGrid(GridInfoPos pos)
	{
		mouseInfo = pos;
		triggerGridClicked.Set();
	}

	/// <summary>
	/// A release keeps the last position (the click that follows uses it).
	/// </summary>
	public void PressGrid(bool pressed, GridInfoPos pos = default(GridInfoPos))
	{
		if (pressed)
		{
			if (!isGridPressed)
				gridPressStartTime = Time.time;
			mouseInfo = pos;
		}
		isGridPressed = pressed;
	}

	public void DragPainter(float dx, float dy)
	{
		painterDragedX = dx;
		painterDragedY = dy;
		triggerPainterDraged.Set();
		// 拖拽时重新计时, so a drag does not turn into a long press
		gridPressStartTime = Time.time;
	}

	public void ChangeViewSize(float value)
	{
		viewSizeChangedValue = value;
		triggerViewSizeChanged.Set();
	}

	public void ClickBrushButton(int id)
	{
		brushID = id;
		triggerBrushButtonClicked.Set();
	}
}
