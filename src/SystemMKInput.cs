/*
 * A system whose entity hooks and update are all empty, so it acts on nothing.
 */
using Libra.Runtime.ECS;
using UnityEngine;

public class SystemMKInput : LIBSystem 
{
	
	protected override void OnHandleCacheEntity(LIBEntity entity)
	{
		
	}

	protected override void OnTraverseEntity(LIBEntity entity,float deltaTime)
	{
		
	}

	protected override void OnUpdate(float deltaTime)
	{
	}

}
