using Libra.Runtime.ECS;

/// <summary>
/// enableSlide: a long press turned on slide painting (magnifier open).
/// </summary>
public class ComponentConfig : LIBComponentSingleton<ComponentConfig>
{
	public bool enableSlide;
}
