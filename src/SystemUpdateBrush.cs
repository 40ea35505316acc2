/*
 * When a brush button is clicked, accepts ids 1 to the color count, matching the 1-based
 * colors[id-1] lookup. It stores the id as the current brush, broadcasts the selection, and then
 * broadcasts that brush's cell list to be highlighted.
 */
using Libra.Runtime.ECS;
using UnityEngine;

public class SystemUpdateBrush : LIBSystem 
{
	private EventSelectBrush m_EventSelectBrush = new EventSelectBrush();
	private EventHighLightGrid m_EventHighLightGrid = new EventHighLightGrid();
	
	protected override void OnHandleCacheEntity(LIBEntity entity)
	{
		
	}

	protected override void OnTraverseEntity(LIBEntity entity,float deltaTime)
	{
		
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (LIBComponentSingleton<ComponentInput>.Ins.triggerBrushButtonClicked.on)
		{
			int brushID = LIBComponentSingleton<ComponentInput>.Ins.brushID;
			int icount = LIBComponentSingleton<ComponentColors>.Ins.colors.Length;
			if (brushID > 0 && brushID <= icount)
			{
				LIBComponentSingleton<ComponentBrush>.Ins.brushID = brushID;
				m_EventSelectBrush.brushID = brushID;
				BroadcastEvent(ECSGlobal.EVENT_SELECT_BRUSH, m_EventSelectBrush);

				m_EventHighLightGrid.posList = LIBComponentSingleton<ComponentPainter>.Ins.brushIDPosDic[brushID];
				BroadcastEvent(ECSGlobal.EVENT_HIGHLIGHT_GRID, m_EventHighLightGrid);
				
			}
		}
	}

}
