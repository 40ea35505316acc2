/*
 * Builds the paint screen's color palette, remaining-cell counter and magnifier, and forwards its
 * buttons through onTapReturn, onTapCheat and onClickBrush. AddColor queues colors and SelectBrush
 * records a selection, and Update applies both on a later frame. Update first measures how many
 * color buttons fit on one page, then lays the queued colors out page by page and moves the "On"
 * animator flag to the selected brush. OnHide tears the palette down so the next show starts
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LibraEx.UnityComponents;

public class GamePlayPanel : AppModule
{
	public System.Action onTapReturn;
	public System.Action onTapCheat;

	public System.Action<int> onClickBrush; //参数为颜色ID

	//放大镜
	private RectTransform m_TransMagnifier;

	//颜色面板
	private LayoutGroupUGUI m_ColorPanelLayout;
	private int m_SinglePanelMaxBtnCount;
    private Text m_TxtGridCount;

    //颜色按钮
    private LayoutGroupUGUI m_ColorBtnLayout;
    private int m_BtnCount;
    private Queue<Color> m_ColorQueue;
    private List<Animator> m_BrushAnimList;
    private Animator m_LastSelectBrushAnim;
    /// <summary>
    /// Set by SelectBrush and consumed in Update, so a selection is applied after that frame's
    /// queued buttons have been built.
    /// </summary>
    private bool b_SelectBrush;
    private int m_SelectedBrushID;

    //屏幕分辨率差值
    private float m_ScreenXMult;
    private float m_ScreenYMult;

	/// <summary>
	/// Luma weights for the R, G and B channels, used to pick a readable number color on each
	/// swatch.
	/// </summary>
	Vector3 m_ToGray = new Vector3 (0.299f, 0.587f, 0.114f);


    public void SetTotalGridCount(int count)
    {
        m_TxtGridCount.text = "剩余格子：" + count.ToString();
    }

	//放大镜
	public void SetMagnifier(bool enable)
	{
		m_TransMagnifier.gameObject.SetActive(enable);
	}

	//放大镜
	public void MoveMagnifier(float mouseX, float mouseY)
	{
		// Screen pixels are scaled to canvas reference units: with a 750-wide reference on a
		// 1500-pixel screen the factor is 0.5, so mouse x 1000 becomes 500.
		m_TransMagnifier.anchoredPosition = new Vector2(mouseX * m_ScreenXMult, mouseY * m_ScreenYMult);
	}

    public void SelectBrush(int brushID)
    {
        b_SelectBrush = true;
        m_SelectedBrushID = brushID;
    }

    public void AddColor(Color color)
    {
        m_ColorQueue.Enqueue(color);
    }

    protected override void OnInit()
	{
        m_BrushAnimList = new List<Animator>();
        m_ColorQueue = new Queue<Color>();

        m_TxtGridCount = transform.Find("Img_TotalFrame/Txt_GridCount").GetComponent<Text>();
        m_TxtGridCount.text = string.Empty;

        Button btnReturn = transform.Find("Btn_Return").GetComponent<Button>();
        btnReturn.onClick.AddListener(() => {
            onTapReturn();
        }); //返回按钮

        Button btnCheat = transform.Find("Btn_Cheat").GetComponent<Button>();
        btnCheat.onClick.AddListener(() => {
            onTapCheat();
        });

		//放大镜
		m_TransMagnifier = transform.Find ("Magnifier") as RectTransform;
		m_TransMagnifier.gameObject.SetActive (false);

        //颜色选择
        m_ColorPanelLayout = transform.Find("Img_ColorTools/ScrollRect/Viewport/Content").gameObject.GetComponent<LayoutGroupUGUI>();
        m_BtnCount = 0;
    }

    protected override void OnShow()
    {
        //广播场景UI隐藏消息
        GameModel.Ins.DispatchEvent("scenePanelHide");
    }

    protected override void OnHide()
    {
        //清除面板上的颜色按钮
        m_ColorPanelLayout.ClearAllObjects();
        m_ColorBtnLayout = null;
        // With the count back at 0, the next color opens a new page, because a page starts
        // whenever the count is a multiple of the page size.
        m_BtnCount = 0;

        //清除各种队列
        m_ColorQueue.Clear();
        m_BrushAnimList.Clear();

        //清除选中笔刷状态
        m_LastSelectBrushAnim = null;
        b_SelectBrush = false;

        //广播场景UI显示消息
        GameModel.Ins.DispatchEvent("scenePanelShow");
    }

    private void Update()
    {
        //计算每块模板的最大格子数
        if (m_SinglePanelMaxBtnCount == 0)
        {
            GridLayoutGroup parentLayout = m_ColorPanelLayout.gameObject.GetComponent<GridLayoutGroup>();
            GridLayoutGroup childLayout = transform.Find("Img_ColorTools/Template_ColorPanel").gameObject.GetComponent<GridLayoutGroup>();
            int buttonX = (int)(parentLayout.cellSize.x / childLayout.cellSize.x);
            int buttonY = (int)(parentLayout.cellSize.y / childLayout.cellSize.y);
            m_SinglePanelMaxBtnCount = buttonX * buttonY;
        }
        else
        {
            while (m_ColorQueue.Count > 0)
            {
                var color = m_ColorQueue.Dequeue();
                // With 8 buttons per page, buttons 0, 8, 16 each start a new page layout, and the
                // rest go into the current one.
                if (m_BtnCount % m_SinglePanelMaxBtnCount == 0) //按钮数量达到模板上限
                {
                    m_ColorBtnLayout = m_ColorPanelLayout.CreateObject().GetComponent<LayoutGroupUGUI>();
                }

                // Numbers start at 1, so the brush ID matches the label, and SelectBrush finds its
                // animator at index brushID - 1.
                AddListenerToColorBtn(m_ColorBtnLayout.CreateObject(), m_BtnCount + 1, color);
                m_BtnCount++;
            }

            if(b_SelectBrush)
            {
                if(m_LastSelectBrushAnim != null)
                {
                    m_LastSelectBrushAnim.SetBool("On", false);
                }

                // brushID must lie between 1 and the number of buttons built so far.
                m_LastSelectBrushAnim = m_BrushAnimList[m_SelectedBrushID - 1];
                m_LastSelectBrushAnim.SetBool("On", true);

                b_SelectBrush = false;
            }
        }
    }

    private void AddListenerToColorBtn(GameObject obj, int num, Color color)
    {
		//获取字体的黑白色
		float gray = Vector3.Dot (new Vector3 (color.r, color.g, color.b), m_ToGray);

        Text txtID = obj.transform.Find("Txt_ColorID").GetComponent<Text>();
        txtID.text = num.ToString();
		// Only dark colors get white text: pure blue gives 0.114 and turns white, while pure red
		// gives 0.299 and stays black.
		txtID.color = (gray<0.2f)? Color.white: Color.black;

        Image imgColor = obj.GetComponent<Image>();
        imgColor.color = color;

        Button btnBrush = obj.GetComponent<Button>();
        btnBrush.onClick.AddListener(() => {
            onClickBrush(num);
        });

        m_BrushAnimList.Add(obj.GetComponent<Animator>());
    }

    private void Start()
    {
        var canvasScaler = transform.GetComponentInParent<CanvasScaler>();
        // The factors are computed once here and are not updated if the screen size changes later.
        m_ScreenXMult = canvasScaler.referenceResolution.x / Screen.width;
        m_ScreenYMult = canvasScaler.referenceResolution.y / Screen.height;
    }



}
