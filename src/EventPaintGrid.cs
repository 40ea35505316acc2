/*
 * Payload for painting one cell: its grid position and the brush colour.
 */
using UnityEngine;

public class EventPaintGrid
{
	public GridInfoPos gridInfoPos;
	public Color brushColor;
}
