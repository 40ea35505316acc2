/*
 * Keeps an orthographic camera over a target quad. In every LateUpdate it clamps the ortho size
 * between minViewSize and a size that fits the target, then clamps the position so the view edge
 * stays inside the target. Screen ratios are cached in Start and used by both limits.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PainterCamera : MonoBehaviour 
{
	public Transform transLookAt;

	public float minViewSize = 0.5f;

	private Camera m_Camera;

	private float m_ScreenWH;
	private float m_ScreenHW;

	public float viewSize
	{
		get { return m_Camera.orthographicSize; }
		set { m_Camera.orthographicSize = value; }
	}

	public Camera cam
	{
		get { return m_Camera; }
	}

	/// <summary>
	/// Half target height, or half target width converted through the screen's height/width ratio
	/// and the viewport's rect.y, whichever is larger. For a 10x6 target on 1920x1080 with rect.y
	/// 0: max(3, 5*0.5625=2.81) = 3.
	/// </summary>
	public float maxViewSize
	{
		get
		{
			var size = transLookAt.localScale * 0.5f;
			return Mathf.Max(size.y, size.x * m_ScreenHW * (1 - m_Camera.rect.y));
		}
	}

	/// <summary>
	/// 0 at minViewSize and 1 at maxViewSize; values outside that range occur before LateUpdate
	/// clamps.
	/// </summary>
	public float viewMaxPercent
	{
		get { return (m_Camera.orthographicSize - minViewSize) / (maxViewSize - minViewSize); }
	}
	
	private void Awake()
	{
		m_Camera = GetComponent<Camera>();
		m_Camera.orthographicSize = viewSize;
	}

	private void Start()
	{
		var w = Screen.width;
		var h = Screen.height;
		m_ScreenWH = w / (float)h;
		m_ScreenHW = h / (float)w;
	}

	private void LateUpdate()
	{
		var size = transLookAt.localScale * 0.5f;
		// Taking the max guards the case where the target is so small that its fitting size falls
		// below minViewSize.
		var maxSize = Mathf.Max(maxViewSize, minViewSize);
		m_Camera.orthographicSize = Mathf.Clamp(m_Camera.orthographicSize, minViewSize, maxSize);

		var camPos = m_Camera.transform.localPosition;
		
		// The half visible width is orthoSize * width/height / (1 - rect.y). Its distance to the
		// target's half width is how far the center may move; the result is floored at 0, so a
		// view wider than the target stays centered.
		float maxX = Mathf.Max(0, size.x - m_Camera.orthographicSize * m_ScreenWH / (1 - m_Camera.rect.y));
		float maxY = Mathf.Max(0, size.y - m_Camera.orthographicSize);

		camPos.x = Mathf.Clamp(camPos.x, -maxX, maxX);
		camPos.y = Mathf.Clamp(camPos.y, -maxY, maxY);

		m_Camera.transform.localPosition = camPos;
	}
}
