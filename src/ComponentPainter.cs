/*
 * SetData fills the three collections from two w-by-h byte grids indexed [x, y]: baseData gives
 * each cell's target colour and localData its current one. A cell with target 0 is put in neither
 * list. For example, a cell with target 3 and current 0 goes into brushIDPosDic[3] and into
 * needPaintList.
 */
using System.Collections.Generic;
using Libra.Runtime.ECS;
using UnityEngine;

/// <summary>
/// 画布数据: each cell's target and current colour, the cells still to paint and each
/// colour's cells.
/// </summary>
public class ComponentPainter : LIBComponentSingleton<ComponentPainter>
{
	public GridInfoBrush[,] gridInfoBrushs;
	public List<Vector2> needPaintList;
	public Dictionary<int, List<Vector2>> brushIDPosDic;

	public void SetData(int w, int h, byte[,] baseData, byte[,] localData)
	{
		gridInfoBrushs = new GridInfoBrush[w, h];
		needPaintList = new List<Vector2>();
		brushIDPosDic = new Dictionary<int, List<Vector2>>();

		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				int target = baseData[x, y];
				int curr = localData[x, y];
				gridInfoBrushs[x, y].targetBrushID = target;
				gridInfoBrushs[x, y].currBrushID = curr;
				if (target <= 0)
					continue;

				var pos = new Vector2(x, y);
				List<Vector2> list;
				if (!brushIDPosDic.TryGetValue(target, out list))
				{
					list = new List<Vector2>();
					brushIDPosDic.Add(target, list);
				}
				list.Add(pos);

				if (curr != target)
					needPaintList.Add(pos);
			}
		}
	}
}
