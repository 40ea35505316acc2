/// <summary>
/// 提示背景 of a tips message
/// </summary>
public enum MessageBgType
{
    Yellow,
}
