/*
 * Scene module whose only setting is the scene name "Town".
 */
using Libra.Runtime.MVC;

/// <summary>
/// 城镇场景模块
/// </summary>
public class ModuleTown : ModuleBaseScene
{
	public ModuleTown(LIBRoot root) : base(root)
	{
		sceneName = "Town";
	}
}
