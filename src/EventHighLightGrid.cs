/*
 * Payload listing the grid cells to highlight as x/y positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventHighLightGrid
{
	public List<Vector2> posList;
}
