/*
 * Runs one painting session. OnCreate loads the picture's base and local data, builds an ECS admin
 * whose input, brush, view-size, paint and drag systems share one root entity, creates the Painter
 * object and shows the gameplay panel. GridTouch callbacks feed ComponentInput, the systems raise
 * events, and the handlers here forward those events to the Painter and the panel. The panel
 * reference is set only when a "show" event names the gameplay panel. OnDestroy unregisters
 * everything, saves progress outside tutorials, and disposes the ECS, the painter and the HUD.
 */
using System.Linq;
using UnityEngine;
using Libra.Util;
using Libra.Runtime.MVC;
using Libra.Runtime.ECS;

/// <summary>
/// 绘画界面的业务模块
/// </summary>
public partial class ModuleGamePlay : LIBStackModule
{
	private LIBECSAdmin m_Admin;
	private Painter m_Painter;
	private GamePlayPanel m_GamePlayPanel;
	private PixelProfile m_PixelProfile;
    private PixelBaseData m_PixelBaseData;
	private PixelLocalData m_PixelLocalData;
	private bool b_Tutorial;

	protected override void OnCreate(params object[] args)
	{
		base.OnCreate(args);

		//args:int arg[0],bool arg[1]
        int pixelTypeID = (int)args[0];
		b_Tutorial = (bool)args[1];

		// Tutorial sessions start from empty local data and skip saving in OnDestroy.
		if (b_Tutorial)
		{
			//如果是教程,构造一个空的像素配置
			m_PixelProfile = PixelProfile.invalid;
			m_PixelProfile.typeID = pixelTypeID;

            //拿到基础数据
            m_PixelBaseData = PixelUtil.GetBaseData(pixelTypeID);
            //拿到一个全是0的地区数据
            m_PixelLocalData = PixelUtil.GetEmptyLocalData(pixelTypeID);

		}
		else
		{
			//根据模块参数，获取表示当前游戏的像素数据
			m_PixelProfile = PixelUtil.GetProfile(pixelTypeID);    //将typeID作为id
			m_PixelBaseData = PixelUtil.GetBaseData(m_PixelProfile.typeID); 
			m_PixelLocalData = PixelUtil.GetLocalData(m_PixelProfile.id);
		}

		Texture2D fgTex = m_PixelBaseData.pic;
        Texture2D bgTex = m_PixelLocalData.pic;
		Texture2D numTex = PixelUtil.GetNumPic(m_PixelProfile.typeID);

        // The grid is sized from the local data's width and height, the same bounds
        // _SaveLocalPixel later uses to copy cells back.
        _InitECS (m_PixelLocalData.width, m_PixelLocalData.height);
		_InitPainter (bgTex, fgTex, numTex);

		m_Admin.RegisterEventListener(ECSGlobal.EVENT_PAINT_GRID, _OnGetEventPaintGrid);
		m_Admin.RegisterEventListener(ECSGlobal.EVENT_VIEW_SIZE_CHANGED, _OnGetEventViewSizeChanged);
		m_Admin.RegisterEventListener(ECSGlobal.EVENT_PAINTER_DRAGED, _OnGetEventPainterDraged);
		m_Admin.RegisterEventListener(ECSGlobal.EVENT_ENABLE_MAGNIFIER, _OnGetEventEnableMagnifier);
		m_Admin.RegisterEventListener(ECSGlobal.EVENT_MOVE_MAGNIFIER, _OnGetEventMoveMagnifier);
		m_Admin.RegisterEventListener(ECSGlobal.EVENT_DISABLE_MAGNIFIER, _OnGetEventDisableMagnifier);
        m_Admin.RegisterEventListener(ECSGlobal.EVENT_SELECT_BRUSH, _OnSelectBrush);
        m_Admin.RegisterEventListener(ECSGlobal.EVENT_HIGHLIGHT_GRID, _OnHighLightGrid);
        m_Admin.RegisterEventListener(ECSGlobal.EVENT_GAME_OVER, _OnGameOver);

        // m_GamePlayPanel is assigned only in _OnShowGamePlayPanel, so the handlers that touch the
        // panel depend on that show event arriving first.
        ModuleManager.AddEventListener("show", _OnShowGamePlayPanel);
		_InitHUD ();
    }

	protected override void OnDestroy()
	{
		base.OnDestroy ();

		m_Admin.CancelEventListener(ECSGlobal.EVENT_PAINT_GRID, _OnGetEventPaintGrid);
		m_Admin.CancelEventListener(ECSGlobal.EVENT_VIEW_SIZE_CHANGED, _OnGetEventViewSizeChanged);
		m_Admin.CancelEventListener(ECSGlobal.EVENT_PAINTER_DRAGED, _OnGetEventPainterDraged);
		m_Admin.CancelEventListener(ECSGlobal.EVENT_ENABLE_MAGNIFIER, _OnGetEventEnableMagnifier);
		m_Admin.CancelEventListener(ECSGlobal.EVENT_MOVE_MAGNIFIER, _OnGetEventMoveMagnifier);
		m_Admin.CancelEventListener(ECSGlobal.EVENT_DISABLE_MAGNIFIER, _OnGetEventDisableMagnifier);
        m_Admin.CancelEventListener(ECSGlobal.EVENT_SELECT_BRUSH, _OnSelectBrush);
        m_Admin.CancelEventListener(ECSGlobal.EVENT_HIGHLIGHT_GRID, _OnHighLightGrid);
        m_Admin.CancelEventListener(ECSGlobal.EVENT_GAME_OVER, _OnGameOver);
        ModuleManager.RemoveEventListener("show", _OnShowGamePlayPanel);

        if (!b_Tutorial)
			_SaveLocalPixel(); //保存进度
        _DestroyECS ();
		_DestroyPainter ();
		_DestroyHUD ();

		//隐藏掉可能开启的放大镜
		m_GamePlayPanel.SetMagnifier(false);
    }

	protected override void OnUpdate()
	{
		base.OnUpdate ();
		_UpdateECS ();
	}

	void _InitHUD()
	{
		ModuleManager.Show (ModuleType.GAMEPLAY_PANEL);
	}

	void _DestroyHUD()
	{
		ModuleManager.Hide (ModuleType.GAMEPLAY_PANEL);
	}

	void _InitPainter(Texture2D fgTex, Texture2D bgTex, Texture2D numTex)
	{
		GameObject go = ResourcesLoad.ConstructObj ("Prefabs/Painter");
		m_Painter = go.AddComponent<Painter> ();

        //将Painter作为渲染器使用,引导其显示需要的像素
        m_Painter.gridTouch.onClick = (GridInfoPos gridInfoPos) =>  //点击事件
        {
            // Each callback checks IsGetFocus, so grid input reaches ComponentInput only while
            // this module has focus.
            if(IsGetFocus())
                ComponentInput.Ins.ClickGrid(gridInfoPos);
        };

        m_Painter.gridTouch.onPress = (GridInfoPos gridInfoPos) =>  //按下事件
        {
            if (IsGetFocus())
                ComponentInput.Ins.PressGrid(true, gridInfoPos);
        };

        m_Painter.gridTouch.onPressUp = () =>  //抬起事件
        {
            if (IsGetFocus())
                ComponentInput.Ins.PressGrid(false);
        };

        m_Painter.gridTouch.onDrag = (float deltaX, float deltaY) =>  //拖拽事件
        {
            if (IsGetFocus())
                ComponentInput.Ins.DragPainter(deltaX, deltaY);
        };

        m_Painter.gridTouch.onStretch = (float delta) => {  //拉伸事件
            if (IsGetFocus())
                ComponentInput.Ins.ChangeViewSize(-delta);
        };

        //设置画布上的显示
        m_Painter.SetBG(bgTex);
		m_Painter.SetFG(fgTex);
		m_Painter.SetNum(numTex);

		m_Painter.BuildHighLight ();
	}

	void _DestroyPainter()
	{
		ResourcesLoad.CollectObj (m_Painter.gameObject);
	}

	void _InitECS(int gridWidth, int gridHeight)
	{
		m_Admin = new LIBECSAdmin ();
		m_Admin.Init(10, 10,
                               new SystemMKInput(),  //自定义的处理输入事件的system
                               new SystemUpdateBrush(),//生成绘制事件的System 
                               new SystemUpdateViewSize(),//更新视图大小的System
		                       new SystemPaintGrid (),  //生成绘制格子事件的system
                               new SystemDragPainter()    //控制画布拖拽的system
		                       );

        // Every component created here goes on this single entity.
        var rootEntity = m_Admin.CreateEntity();

        m_Admin.AddComponent<ComponentInput>(rootEntity);
        m_Admin.AddComponent<ComponentBrush>(rootEntity);
		m_Admin.AddComponent<ComponentConfig> (rootEntity);

        //宽高，基础数据，地区数据
		ComponentPainter componentPainter = m_Admin.AddComponent<ComponentPainter> (rootEntity);
		// Hands the painter component the grid size, the base cell data and the local progress
		// data.
		componentPainter.SetData (gridWidth, gridHeight, m_PixelBaseData.datas, m_PixelLocalData.datas);

        //颜色列表
        ComponentColors componentColors = m_Admin.AddComponent<ComponentColors>(rootEntity);
        componentColors.colors = m_PixelBaseData.colorList.ToArray();
    }

	void _UpdateECS()
	{
		m_Admin.UpdateSystems (Time.deltaTime);
	}

	void _DestroyECS()
	{
		//销毁admin对象方法里面会销毁所有的system,所有的Entity和所有的component资源。
		m_Admin.Dispose ();
	}

	void _OnGetEventPaintGrid(object obj)
	{
		EventPaintGrid data = obj as EventPaintGrid;
		m_Painter.PaintFG (data.gridInfoPos.x, data.gridInfoPos.y, data.brushColor);

        //将剩余格子数显示在面板上
        m_GamePlayPanel.SetTotalGridCount(ComponentPainter.Ins.needPaintList.Count);
    }

	void _OnGetEventViewSizeChanged(object obj)
	{
		EventViewSizeChanged data = obj as EventViewSizeChanged;
		m_Painter.ChangeCameraSize (data.sizeChangedValue);
	}

	void _OnGetEventPainterDraged(object obj)
	{
		EventPainterDraged data = obj as EventPainterDraged;
		// Both drag deltas are negated before they reach MoveCamera.
		m_Painter.MoveCamera (-data.dragedX, -data.dragedY);
	}

	void _OnGetEventEnableMagnifier(object obj)
	{
		EventMagnifier data = obj as EventMagnifier;
		m_Painter.SetMagnifier (true, data.gridInfoPos.worldX, data.gridInfoPos.worldY);
		m_GamePlayPanel.SetMagnifier (true);
	}

	void _OnGetEventMoveMagnifier(object obj)
	{
		EventMagnifier data = obj as EventMagnifier;
		m_Painter.SetMagnifier (true, data.gridInfoPos.worldX, data.gridInfoPos.worldY);
		// The Painter gets the hit's world position, while the panel gets the raw mouse position,
		// which it converts into canvas units.
		m_GamePlayPanel.MoveMagnifier (data.gridInfoPos.mouseX, data.gridInfoPos.mouseY);
	}

	void _OnGetEventDisableMagnifier(object obj)
	{
		m_Painter.SetMagnifier (false, 0, 0);
		m_GamePlayPanel.SetMagnifier (false);
	}

    void _OnSelectBrush(object obj)
    {
        var data = obj as EventSelectBrush;
        m_GamePlayPanel.SelectBrush(data.brushID);
    }

    void _OnHighLightGrid(object obj)
    {
        var data = obj as EventHighLightGrid;
        m_Painter.HighLight(data.posList);
    }

    void _OnShowGamePlayPanel(BaseEvent baseEvent)
    {
        string pageType = baseEvent.EventObj  as string;
        // Only a show event naming the gameplay panel is handled here.
        if (pageType.Equals(ModuleType.GAMEPLAY_PANEL))
        {
            m_GamePlayPanel = ModuleManager.GetModule(ModuleType.GAMEPLAY_PANEL) as GamePlayPanel;
            // Colors are queued in list order, so palette button n corresponds to colorList[n -
            // 1].
            for (int i = 0, count = m_PixelBaseData.colorList.Count; i < count; i++)
            {
                m_GamePlayPanel.AddColor(m_PixelBaseData.colorList[i]);
            }
            m_GamePlayPanel.onClickBrush = (int brushID) =>
            { //当面板上的颜色被点击时
                ComponentInput.Ins.ClickBrushButton(brushID);
            };

            m_GamePlayPanel.onTapCheat = () =>
            {
                // Assigns the base data to the local progress and replaces the picture with the
                // one from BuildCompletedPic, then calls the game-over handler with a null
                // payload.
                m_PixelLocalData.datas = m_PixelBaseData.datas;
                m_PixelLocalData.pic = PixelUtil.BuildCompletedPic(m_PixelProfile.typeID);

                _OnGameOver(null);
            };

            m_GamePlayPanel.onTapReturn = () =>
            { //当退出按钮被点击时
                ModuleManager.Close(this);
            };

            // Sets the starting count, because paint events update it only after a cell has been
            // painted.
            m_GamePlayPanel.SetTotalGridCount(ComponentPainter.Ins.needPaintList.Count);
        }
    }

    void _SaveLocalPixel()
    {
        int width = m_PixelLocalData.width;
        int height = m_PixelLocalData.height;

        var allGrid = ComponentPainter.Ins.gridInfoBrushs;

        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                // Each cell's current brush ID is stored as a byte; in the default unchecked
                // context an ID of 256 keeps only its low 8 bits and becomes 0.
                m_PixelLocalData.datas[x,y] = (byte)allGrid[x,y].currBrushID;
            }
        }

        // Writes the local data under the profile's id, the same key OnCreate read it from.
        PixelUtil.SaveLocalPixel(m_PixelProfile.id);
    }

}
