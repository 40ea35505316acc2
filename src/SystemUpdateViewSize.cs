/*
 * When the zoom trigger is on, copies the input's view size change into one reused event and
 * broadcasts it.
 */
using Libra.Runtime.ECS;
using UnityEngine;

public class SystemUpdateViewSize : LIBSystem 
{
	private EventViewSizeChanged m_EventViewSize = new EventViewSizeChanged();
	
	protected override void OnHandleCacheEntity(LIBEntity entity)
	{
		
	}

	protected override void OnTraverseEntity(LIBEntity entity,float deltaTime)
	{
		
	}

	protected override void OnUpdate(float deltaTime)
	{
		if (LIBComponentSingleton<ComponentInput>.Ins.triggerViewSizeChanged.on)
		{
			m_EventViewSize.sizeChangedValue = LIBComponentSingleton<ComponentInput>.Ins.viewSizeChangedValue;
			BroadcastEvent(ECSGlobal.EVENT_VIEW_SIZE_CHANGED, m_EventViewSize);
		}
	}

}
