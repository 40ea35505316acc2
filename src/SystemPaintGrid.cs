/*
 * Turns grid presses into painting. Holding a cell longer than 0.8 s turns on enableSlide and
 * shows the magnifier. While slide mode lasts, the magnifier follows the pointer and the cell
 * under it is painted every frame; releasing turns the mode off and hides the magnifier. A click
 * paints once. Each paint updates the shared brush grid, broadcasts the color, and ends the game
 * once no cells remain to paint.
 */
using Libra.Runtime.ECS;
using UnityEngine;

public class SystemPaintGrid : LIBSystem 
{
	private EventPaintGrid m_EventPaintGrid = new EventPaintGrid();
	private EventMagnifier m_EventMagnifier = new EventMagnifier();
	
	protected override void OnHandleCacheEntity(LIBEntity entity)
	{
		
	}

	protected override void OnTraverseEntity(LIBEntity entity,float deltaTime)
	{
		
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (!LIBComponentSingleton<ComponentConfig>.Ins.enableSlide && LIBComponentSingleton<ComponentInput>.Ins.isGridPressed)
		{
			if (Time.time - LIBComponentSingleton<ComponentInput>.Ins.gridPressStartTime > 0.8f)
			{
				LIBComponentSingleton<ComponentConfig>.Ins.enableSlide = true;
				m_EventMagnifier.gridInfoPos = LIBComponentSingleton<ComponentInput>.Ins.mouseInfo;
				BroadcastEvent(ECSGlobal.EVENT_ENABLE_MAGNIFIER, m_EventMagnifier);
			}
		}

		if (LIBComponentSingleton<ComponentConfig>.Ins.enableSlide && !LIBComponentSingleton<ComponentInput>.Ins.isGridPressed)
		{
			LIBComponentSingleton<ComponentConfig>.Ins.enableSlide = false;
			
			BroadcastEvent(ECSGlobal.EVENT_DISABLE_MAGNIFIER, null);
		}

		if (LIBComponentSingleton<ComponentConfig>.Ins.enableSlide)
		{
			m_EventMagnifier.gridInfoPos = LIBComponentSingleton<ComponentInput>.Ins.mouseInfo;
			BroadcastEvent(ECSGlobal.EVENT_MOVE_MAGNIFIER, m_EventMagnifier);
			_PaintGrid();
		}
		
		if (LIBComponentSingleton<ComponentInput>.Ins.triggerGridClicked.on)
		{
			_PaintGrid();
		}

	}

	private void _PaintGrid()
	{
		int currBrushID = LIBComponentSingleton<ComponentBrush>.Ins.brushID;
		GridInfoPos clickedPos = LIBComponentSingleton<ComponentInput>.Ins.mouseInfo;
		GridInfoBrush gridInfoBrushClicked = LIBComponentSingleton<ComponentPainter>.Ins.gridInfoBrushs[clickedPos.x, clickedPos.y];
		// Paints only with a brush chosen, on a cell that has a target, and when the cell is not
		// already correct, so wrong cells can be painted over.
		if (currBrushID > 0 && gridInfoBrushClicked.targetBrushID > 0 && gridInfoBrushClicked.targetBrushID != gridInfoBrushClicked.currBrushID)//需要绘制
		{
			LIBComponentSingleton<ComponentPainter>.Ins.gridInfoBrushs[clickedPos.x, clickedPos.y].currBrushID = currBrushID;
			m_EventPaintGrid.gridInfoPos = clickedPos;
			
			// Brush ids start at 1, so brush n uses colors[n-1].
			m_EventPaintGrid.brushColor = LIBComponentSingleton<ComponentColors>.Ins.colors[currBrushID - 1];// color data
			if (gridInfoBrushClicked.targetBrushID == currBrushID)
			{
				// A correct paint removes the cell from the remaining list, which drives
				// _CheckWin.
				LIBComponentSingleton<ComponentPainter>.Ins.needPaintList.Remove(new Vector2(clickedPos.x, clickedPos.y));
			}
			else
			{
				// A wrong color is drawn half transparent and vibrates the device.
				m_EventPaintGrid.brushColor.a = 0.5f;
				Handheld.Vibrate();
			}
                
			BroadcastEvent(ECSGlobal.EVENT_PAINT_GRID,m_EventPaintGrid);
			_CheckWin();
		}
	}

	private void _CheckWin()
	{
		if (LIBComponentSingleton<ComponentPainter>.Ins.needPaintList.Count == 0)
		{
			BroadcastEvent(ECSGlobal.EVENT_GAME_OVER, null);
		}
	}
}
