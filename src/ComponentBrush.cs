using Libra.Runtime.ECS;

/// <summary>
/// 当前笔刷: 0 until a colour is chosen, then 1..colour count.
/// </summary>
public class ComponentBrush : LIBComponentSingleton<ComponentBrush>
{
	public int brushID;
}
