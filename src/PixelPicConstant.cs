/// <summary>
/// pixelSquare: texels of the picture art per grid cell (Resources/PixelData: an 8x8 grid has a
/// 64x64 picture), so the FG quad (one texel per cell) covers the BG quad.
/// </summary>
public static class PixelPicConstant
{
	public const float pixelSquare = 8f;
}
