/*
 * Scene module whose only setting is the scene name "Home".
 */
using Libra.Runtime.MVC;

/// <summary>
/// 小屋场景模块
/// </summary>
public class ModuleHome : ModuleBaseScene
{
	public ModuleHome(LIBRoot root) : base(root)
	{
		sceneName = "Home";
	}
}
