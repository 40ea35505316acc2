/*
 * Broadcasts painter-drag events from one reused event object. In slide mode it pans automatically
 * while the pointer sits near a screen edge. Otherwise it forwards the drag deltas from input
 * whenever the drag trigger is on.
 */
using Libra.Runtime.ECS;
using UnityEngine;

public class SystemDragPainter : LIBSystem 
{
	private EventPainterDraged m_EventPainterDraged = new EventPainterDraged();
	
	protected override void OnHandleCacheEntity(LIBEntity entity)
	{
		
	}

	protected override void OnTraverseEntity(LIBEntity entity,float deltaTime)
	{
		
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (LIBComponentSingleton<ComponentConfig>.Ins.enableSlide)
		{
			float mouseX = LIBComponentSingleton<ComponentInput>.Ins.mouseInfo.mouseX;
			float mouseY = LIBComponentSingleton<ComponentInput>.Ins.mouseInfo.mouseY;
			
			// Fraction of the screen from the pointer to its nearer edge: x=100 on a 1000-wide
			// screen gives 0.1, below the 0.25 margin, so the view pans.
			var distToBorderX = Mathf.Min(mouseX / Screen.width, (Screen.width - mouseX) / Screen.width);
			var distToBorderY = Mathf.Min(mouseY / Screen.height, (Screen.height - mouseY) / Screen.height);

			if (distToBorderX < 0.25f || distToBorderY < 0.35f)
			{
				// Points from the pointer toward the screen center at a fixed length of 0.002 per
				// frame, independent of deltaTime.
				Vector2 finalMoveVect2 = new Vector2(Screen.width * 0.5f - mouseX,Screen.height * 0.5f - mouseY).normalized * 0.002f;
				m_EventPainterDraged.dragedX = finalMoveVect2.x;
				m_EventPainterDraged.dragedY = finalMoveVect2.y;
				BroadcastEvent(ECSGlobal.EVENT_PAINTER_DRAGED, m_EventPainterDraged);
			}
		}
		else
		{
			if (LIBComponentSingleton<ComponentInput>.Ins.triggerPainterDraged.on)
			{
				m_EventPainterDraged.dragedX = LIBComponentSingleton<ComponentInput>.Ins.painterDragedX;
				m_EventPainterDraged.dragedY = LIBComponentSingleton<ComponentInput>.Ins.painterDragedY;
				BroadcastEvent(ECSGlobal.EVENT_PAINTER_DRAGED, m_EventPainterDraged);
			}
		}
	}

}
