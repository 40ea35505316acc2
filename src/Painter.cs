/*
 * Draws a pixel-painting board from stacked quads: a background picture, a paintable foreground
 * grid, a number overlay and a highlight layer, plus a magnifier and a camera. Awake finds the
 * children by name and attaches PainterCamera and GridTouch. SetBG, SetFG and SetNum then size
 * each quad from its texture. BuildHighLight must run after SetFG, because it takes its size from
 * the foreground texture and copies its scale. Zooming crossfades the background against the
 * numbers, and HighLight and PaintFG edit textures in place.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Painter : MonoBehaviour 
{
	private MeshRenderer m_BGMeshRenderer;
	private MeshRenderer m_FGMeshRenderer;
	private MeshRenderer m_NumMeshRenderer;
	private MeshRenderer m_HighLightMeshRenderer;
	
	private PainterCamera m_PainterCamera;
	private Transform m_TransMagnifier;
	private Texture2D m_FGTex;
	private Texture2D m_HighLightTex;

	/// <summary>
	/// Transparent white clears highlight cells; the half-opaque black below darkens highlighted
	/// cells.
	/// </summary>
	private Color m_ColorAlpha = new Color(1,1,1,0);
	private Color m_ColorHighLight = new Color(0,0,0,0.5f);
	/// <summary>
	/// Holds the cells marked by the last HighLight call so the next call can clear them; the
	/// caller's list is kept by reference.
	/// </summary>
	private List<Vector2> m_LastHighLightPosList;

	public GridTouch gridTouch{ get; private set; }
	
	/// <summary>
	/// PainterCamera clamps the size only in LateUpdate, so the percent read here comes from the
	/// unclamped size. Fully zoomed out (percent 1) shows the background and hides the numbers;
	/// fully zoomed in (0) does the reverse.
	/// </summary>
	public void ChangeCameraSize(float value)
	{
		m_PainterCamera.viewSize += value;

		float currSizePercent = m_PainterCamera.viewMaxPercent;
		
		m_BGMeshRenderer.material.SetFloat("_Alpha", currSizePercent);
		m_NumMeshRenderer.material.SetFloat("_Alpha", 1 - currSizePercent);
	}

	public void MoveCamera(float deltaX, float deltaY)
	{
		m_PainterCamera.transform.localPosition += new Vector3(deltaX, deltaY, 0);
	}
	
	public void SetBG(Texture2D tex)
	{
		m_BGMeshRenderer.material.SetTexture("_MainTex", tex);
		// At 0.01 units per pixel, a 512x256 texture gives a 5.12 x 2.56 quad, which also sets the
		// camera's limits.
		m_BGMeshRenderer.transform.localScale = new Vector3(tex.width * 0.01f, tex.height * 0.01f, 1);
		m_BGMeshRenderer.material.SetFloat("_Alpha", 1);
	}
	public void SetFG(Texture2D tex)
	{
		m_FGTex = tex;
		m_FGMeshRenderer.material.SetTexture("_MainTex", m_FGTex);
		// Each foreground texel is one grid cell scaled by pixelSquare, and GridTouch gets the
		// grid size so touches can be mapped to cells.
		m_FGMeshRenderer.transform.localScale = new Vector3(m_FGTex.width * 0.01f * PixelPicConstant.pixelSquare, m_FGTex.height * 0.01f * PixelPicConstant.pixelSquare, 1);
		
		gridTouch.gridWidth = m_FGTex.width;
		gridTouch.gridHeight = m_FGTex.height;
	}
	
	public void SetNum(Texture2D tex)
	{
		m_NumMeshRenderer.material.SetTexture("_MainTex", tex);
		// The number texture has NumPixelSize (25) pixels per cell, so dividing by it makes cells
		// line up: a 20-cell grid with a 500-pixel number texture gives 500*0.01*pixelSquare/25 =
		// 0.2*pixelSquare, the same width as the foreground.
		m_NumMeshRenderer.transform.localScale = new Vector3(tex.width * 0.01f * PixelPicConstant.pixelSquare / PixelUtil.NumPixelSize, tex.height * 0.01f * PixelPicConstant.pixelSquare / PixelUtil.NumPixelSize, 1);
		
		// Numbers start hidden; ChangeCameraSize fades them in as the view zooms in.
		m_NumMeshRenderer.material.SetFloat("_Alpha", 0);
	}

	public void BuildHighLight()
	{
		// One texel per foreground cell, with point filtering so each cell stays a hard-edged
		// square.
		m_HighLightTex = new Texture2D(m_FGTex.width, m_FGTex.height, TextureFormat.ARGB32, false);
		m_HighLightTex.filterMode = FilterMode.Point;
		
		for (int x = 0; x < m_FGTex.width; x++)
		{
			for (int y = 0; y < m_FGTex.height; y++)
			{
				m_HighLightTex.SetPixel(x, y, m_ColorAlpha);
			}
		}
		m_HighLightTex.Apply(false);
		
		m_HighLightMeshRenderer.material.SetTexture("_MainTex", m_HighLightTex);
		m_HighLightMeshRenderer.transform.localScale = m_FGMeshRenderer.transform.localScale;
	}

	public void HighLight(List<Vector2> posList)
	{
		// Clears the previous cells first, so only the newest list stays darkened; one Apply
		// uploads both changes.
		if (m_LastHighLightPosList != null)
		{
			for (int i = 0,imax = m_LastHighLightPosList.Count; i < imax; i++)
			{
				m_HighLightTex.SetPixel((int)m_LastHighLightPosList[i].x, (int)m_LastHighLightPosList[i].y, m_ColorAlpha);
			}
		}

		m_LastHighLightPosList = posList;
		
		for (int i = 0,imax = posList.Count; i < imax; i++)
		{
			m_HighLightTex.SetPixel((int)posList[i].x, (int)posList[i].y, m_ColorHighLight);
		}
		m_HighLightTex.Apply(false);
	}
	
	public void PaintFG(int gridX, int gridY, Color color)
	{
		// Apply uploads the whole texture on every single-cell paint.
		m_FGTex.SetPixel(gridX, gridY, color);
		m_FGTex.Apply();
	}

	public void SetMagnifier(bool enable, float x, float y)
	{
		// SetActive is called only on a real change, while the position is updated on every call.
		if (m_TransMagnifier.gameObject.activeSelf != enable)
		{
			m_TransMagnifier.gameObject.SetActive(enable);
		}
		
		m_TransMagnifier.localPosition = new Vector3(x, y, 0);
	}
	
	private void Awake()
	{
		m_TransMagnifier = transform.Find("Magnifier");
		// Children named Magnifier, BG, FG, Num, HighLight and Camera must exist under this
		// object; the magnifier starts hidden.
		m_TransMagnifier.gameObject.SetActive(false);
		
		m_BGMeshRenderer = transform.Find("BG").GetComponent<MeshRenderer>();
		m_FGMeshRenderer = transform.Find("FG").GetComponent<MeshRenderer>();
		m_NumMeshRenderer = transform.Find("Num").GetComponent<MeshRenderer>();
		m_HighLightMeshRenderer = transform.Find("HighLight").GetComponent<MeshRenderer>();

		m_PainterCamera = transform.Find("Camera").gameObject.AddComponent<PainterCamera>();
		// The camera's zoom and pan limits are derived from the background quad's scale.
		m_PainterCamera.transLookAt = m_BGMeshRenderer.transform;

		gridTouch = m_FGMeshRenderer.gameObject.AddComponent<GridTouch>();
		// AddComponent runs PainterCamera.Awake at once on an active object, so its camera is
		// already set when it is read here.
		gridTouch.cam = m_PainterCamera.cam;
	}
}
