// Stand-in for the DOTween plug-in (DG.Tweening): only the enums the game passes around.
namespace DG.Tweening;

public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad }
public enum LoopType { Restart, Yoyo, Incremental }
