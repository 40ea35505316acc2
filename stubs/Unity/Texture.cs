// Stand-in for the Unity engine: Texture2D with real pixels and PNG encode/decode, Sprite, TextAsset.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine;

public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
public enum FilterMode { Point, Bilinear, Trilinear }

public class Texture : Object
{
	public virtual int width => 0;
	public virtual int height => 0;
	public FilterMode filterMode = FilterMode.Bilinear;
}

// Pixels row by row from the bottom (y = 0 is the bottom row, as in Unity).
public class Texture2D : Texture
{
	private int m_W, m_H;
	private Color[] m_Pixels;

	public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
	/// <summary>
	/// textureFormat and mipChain are ignored in this stub: every texture keeps float Color pixels
	/// and has no mipmaps.
	/// </summary>
	public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
	{
		m_W = width;
		m_H = height;
		m_Pixels = new Color[width * height];
	}

	public override int width => m_W;
	public override int height => m_H;

	public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, m_H - 1) * m_W + Mathf.Clamp(x, 0, m_W - 1)];
	public void SetPixel(int x, int y, Color color)
	{
		if (x >= 0 && y >= 0 && x < m_W && y < m_H)
			m_Pixels[y * m_W + x] = color;
	}
	/// <summary>
	/// The body is empty in this stub because pixels are read straight from the array, whereas
	/// Unity uploads them to the GPU here.
	/// </summary>
	public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }

	public byte[] EncodeToPNG()
	{
		var data = new byte[m_W * m_H * 4];
		for (int y = 0; y < m_H; y++)
		{
			for (int x = 0; x < m_W; x++)
			{
				Color c = m_Pixels[(m_H - 1 - y) * m_W + x];
				int i = (y * m_W + x) * 4;
				data[i] = ToByte(c.r);
				data[i + 1] = ToByte(c.g);
				data[i + 2] = ToByte(c.b);
				data[i + 3] = ToByte(c.a);
			}
		}
		using (var ms = new MemoryStream())
		{
			new ImageWriter().WritePng(data, m_W, m_H, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
	}

	// Takes the image's own size.
	public bool LoadImage(byte[] data)
	{
		ImageResult img;
		try
		{
			img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
		}
		catch (Exception)
		{
			return false;
		}
		m_W = img.Width;
		m_H = img.Height;
		m_Pixels = new Color[m_W * m_H];
		for (int y = 0; y < m_H; y++)
		{
			for (int x = 0; x < m_W; x++)
			{
				int i = (y * m_W + x) * 4;
				m_Pixels[(m_H - 1 - y) * m_W + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
			}
		}
		return true;
	}

	private static byte ToByte(float v) => (byte)Math.Round(Mathf.Clamp01(v) * 255f);
}

public sealed class Sprite : Object
{
	public Texture2D texture { get; private set; }
	public Rect rect { get; private set; }

	public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		=> new Sprite { texture = texture, rect = rect, name = texture.name };
}

public class TextAsset : Object
{
	private readonly byte[] m_Bytes;

	public TextAsset() : this("") { }
	public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }
	internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

	public byte[] bytes => m_Bytes;
	public string text => new StreamReader(new MemoryStream(m_Bytes)).ReadToEnd();
}
