/// <summary>
/// 模块类型: each value is the module's view name under Resources/UI and its class name.
/// </summary>
public static class ModuleType
{
	public const string MAIN_PANEL = "MainPanel";
	public const string GAMEPLAY_PANEL = "GamePlayPanel";
	public const string GAMEOVER_PANEL = "GameOverPanel";
	public const string REWARD_PANEL = "RewardPanel";
	public const string SHOP_PANEL = "ShopPanel";
	public const string BAG_PANEL = "BagPanel";
	public const string SUITCASE_PANEL = "SuitcasePanel";
	public const string GUIDE_PANEL = "GuidePanel";
	public const string COLLECT_PANEL = "CollectPanel";
	public const string ALBUM_PANEL = "AlbumPanel";
	// 图鉴: no module of this type is in the program.
	public const string POKEDEX_PANEL = "PokedexPanel";

	public static readonly string[] All = { MAIN_PANEL, GAMEPLAY_PANEL, GAMEOVER_PANEL, REWARD_PANEL, SHOP_PANEL, BAG_PANEL, SUITCASE_PANEL, GUIDE_PANEL, COLLECT_PANEL, ALBUM_PANEL };
}
