using Libra.Runtime.ECS;
using UnityEngine;

/// <summary>
/// 颜色列表: colors[brushID - 1].
/// </summary>
public class ComponentColors : LIBComponentSingleton<ComponentColors>
{
	public Color[] colors;
}
