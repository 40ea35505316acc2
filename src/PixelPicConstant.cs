/// <summary>
/// pixelSquare: texels of the picture art per grid cell, as in the number art (PixelUtil.NumPixelSize),
/// so the FG quad (one texel per cell) covers the BG quad.
/// </summary>
public static class PixelPicConstant
{
	public const float pixelSquare = 25f;
}
