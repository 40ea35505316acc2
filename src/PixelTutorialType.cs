/// <summary>
/// 指引类型, in the order the runner plays them
/// </summary>
public enum PixelTutorialType
{
    Harvest,
    GoHome,
    Shopping,
}
