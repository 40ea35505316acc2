/*
 * Turns mouse and touch input on a scaled object into grid-cell events. Each frame it reports
 * two-finger pinch changes through onStretch. For the primary pointer it reports drag deltas and
 * pressed cells while held, and on release it reports press-up and, for short movements, a click.
 * Cells come from a raycast through cam, mapping the hit's world x and y onto a gridWidth by
 * gridHeight grid. A press that starts over UI, or moves onto it, is dropped until the next press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 格子触碰器
/// </summary>
public class GridTouch : MonoBehaviour
{
	public System.Action<GridInfoPos> onClick;
    public System.Action onPressUp;
	public System.Action<GridInfoPos> onPress;
	public System.Action<float, float> onDrag;
	public System.Action<float> onStretch;
	public Camera cam;

	public int gridWidth = 100;
	public int gridHeight = 100;
    /// <summary>
    /// Scales pixel drag deltas, so 100 pixels of movement becomes 0.1.
    /// </summary>
    public float dragSensitivity = 0.001f;

	//世界坐标相关
	private float m_WorldLeftBottomX;
	private float m_WorldLeftBottomY;
	private float m_WorldWidth;
	private float m_WorldHeight;
    
    //临时格子信息
    GridInfoPos TmpGridPos;
    
    //拖动相关
	private float m_TouchMoveDistance;
	private Vector3 m_LastTouchDownPos;
    private Vector2 m_PrevTouchPos0;
    private Vector2 m_PrevTouchPos1;
    private bool b_EnableDoubleTouch;

    //无效的Pos
    GridInfoPos m_InvalidPos;

    private bool b_EnablePress;

    void Start()
	{
        m_InvalidPos = new GridInfoPos();
        m_InvalidPos.x = -1;
        m_InvalidPos.y = -1;

		m_WorldWidth = this.transform.localScale.x;
        m_WorldHeight = this.transform.localScale.y;
		// Only the scale is used, so the grid assumes the object is centered on the world origin:
		// a scale of 10 spans x from -5 to 5.
		m_WorldLeftBottomX = -m_WorldWidth / 2;
		m_WorldLeftBottomY = -m_WorldHeight / 2;
    }

    void Update()
	{
        //双指拉伸相关
        if (Input.touchCount == 2)
        {
            if (!b_EnableDoubleTouch)
            {
                b_EnableDoubleTouch = true;
                m_PrevTouchPos0 = Input.GetTouch(0).position;
                m_PrevTouchPos1 = Input.GetTouch(1).position;
            }
            else
            {
                Vector2 tmpTouchPos0 = Input.GetTouch(0).position;
                Vector2 tmpTouchPos1 = Input.GetTouch(1).position;

                var stretchDist = Vector2.Distance(tmpTouchPos0, tmpTouchPos1) - Vector2.Distance(m_PrevTouchPos0, m_PrevTouchPos1);
                // The first two-finger frame only records positions. Later frames report the
                // change in finger spacing times 0.01, so spreading from 200 to 250 pixels sends
                // 0.5.
                onStretch(stretchDist * 0.01f);

                m_PrevTouchPos0 = tmpTouchPos0;
                m_PrevTouchPos1 = tmpTouchPos1;
            }
        }
        else
        {
            if (b_EnableDoubleTouch)
                b_EnableDoubleTouch = false;
        }

        //处理点击与拖拽
        if (Input.GetMouseButtonDown(0))
        {
            m_TouchMoveDistance = 0;
            m_LastTouchDownPos = Input.mousePosition;

            b_EnablePress = true;
        }

        if (Input.GetMouseButtonUp(0) && b_EnablePress)
        { //手指抬起
			// -1 asks the event system about the mouse; on mobile the first touch's finger is
			// checked instead.
			int fingerID = -1; //如果UI悬浮在这个物体上,此物体不进行任何点击与拖拽
			if (Application.isMobilePlatform)
				fingerID = Input.GetTouch(0).fingerId;

			if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (fingerID))
			{
				var gridInfo = _GetInputGrid ();
				if (gridInfo != m_InvalidPos)
				{
                    onPressUp();

                    if (m_TouchMoveDistance < 8)
                        onClick(gridInfo);
                }
			}
        }

        if (Input.GetMouseButton(0) && b_EnablePress)
        { //手指按下
			int fingerID = -1;
			if (Application.isMobilePlatform)
				fingerID = Input.GetTouch(0).fingerId;

			if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (fingerID))
			{
				var curTouchDown = Input.mousePosition;
				var deltaX = curTouchDown.x - m_LastTouchDownPos.x;
				var deltaY = curTouchDown.y - m_LastTouchDownPos.y;

				var dist = Vector3.Distance(m_LastTouchDownPos, curTouchDown);
				m_TouchMoveDistance += dist;
                m_LastTouchDownPos = curTouchDown;

				if (dist > 0)
					onDrag(deltaX * dragSensitivity, deltaY * dragSensitivity);

				var gridInfo = _GetInputGrid ();
				if (gridInfo != m_InvalidPos)
					onPress (gridInfo);
			}
            else
            {
                // Moving onto UI ends the press: press-up fires now, and the later release is
                // ignored because b_EnablePress is false.
                b_EnablePress = false;
                onPressUp();
            }
        }
    }

	//根据坐标获取格子
	private GridInfoPos _GetGrid(float worldX, float worldY)
    {
		// With gridWidth 100 and a 10-wide object, worldX 0 maps to 100 * 5 / 10 = 50; points past
		// the edges clamp to 0 or 99.
		int indexX = (int)(gridWidth * (worldX - m_WorldLeftBottomX) / m_WorldWidth);
        int indexY = (int)(gridHeight * (worldY - m_WorldLeftBottomY) / m_WorldHeight);

        //设置格子的坐标
        TmpGridPos.x = Mathf.Clamp(indexX, 0, gridWidth - 1);
        TmpGridPos.y = Mathf.Clamp(indexY, 0, gridHeight - 1);

        //设置格子的世界坐标
        TmpGridPos.worldX = worldX;
        TmpGridPos.worldY = worldY;

        TmpGridPos.mouseX = Input.mousePosition.x;
        TmpGridPos.mouseY = Input.mousePosition.y;

        return TmpGridPos;
    }

	//获取输入坐标对应的格子
	private GridInfoPos _GetInputGrid()
	{
		var ray = cam.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            return _GetGrid(hit.point.x, hit.point.y);
        }

        return m_InvalidPos;
    }
}
