using Libra.Runtime.MVC;

/// <summary>
/// 游戏面板的基类: OnInit, OnShow, OnHide, OnDispose, data and IsHide come from LIBModule.
/// </summary>
public class AppModule : LIBModule
{
}
