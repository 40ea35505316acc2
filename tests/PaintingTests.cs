using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaintingTests
{
	private const string Album = "UIStage/Canvas(Clone)/AlbumPanel(Clone)/";
	private const string Panel = "UIStage/Canvas(Clone)/GamePlayPanel(Clone)/";
	private const string Colors = Panel + "Img_ColorTools/ScrollRect/Viewport/Content/Template_ColorPanel_0/";

	// Picture 102 (type 2) is a 10x10 grid; its bottom rows, y = 0..4:
	// 0 2 2 2 2 2 4 4 2 0 / 0 2 2 2 2 2 4 4 2 0 / 0 2 3 3 2 2 4 4 2 0 / 0 2 3 3 2 2 2 2 2 0 / 0 2 2 ... 2 0
	// and y = 5 is all colour 1. At full view it fills the screen's height: 72 pixels a cell from x = 280.
	private static Vector3 Cell(int x, int y)
	{
		return new Vector3(280 + (x + 0.5f) * 72, (y + 0.5f) * 72, 0);
	}

	private static void Mouse(Vector3 pos, bool down, int frames = 1)
	{
		Input.SetMousePosition(pos);
		Input.SetMouseButton(0, down);
		TestGame.Frames(frames);
	}

	private static void Tap(int x, int y)
	{
		Mouse(Cell(x, y), true);
		Mouse(Cell(x, y), false, 2);
	}

	private static void Brush(int id)
	{
		TestGame.Click(Colors + "Btn_Color_" + (id - 1));
		TestGame.Frames(1);
	}

	private static string Count()
	{
		return TestGame.Find(Panel + "Img_TotalFrame/Txt_GridCount").GetComponent<Text>().text;
	}

	private static Texture2D Layer(string name)
	{
		return (Texture2D)TestGame.Find("Painter(Clone)/" + name).GetComponent<MeshRenderer>().material.GetTexture("_MainTex");
	}

	private static void OpenAlbum()
	{
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/CollectBtn"));
		TestGame.Click(TestGame.Ui("CollectPanel(Clone)/AlbumBtn"));
		TestGame.Frames(2);
	}

	private static void Paint102()
	{
		TestGame.Start();
		OpenAlbum();
		TestGame.Click(Album + "Scroll View/Viewport/Content/Item_0/Item_2");
		TestGame.Frames(3);
	}

	[Fact]
	public void CollectionOpensTheAlbumAndAFinishedPictureShowsGameOver()
	{
		TestGame.Start();
		GameModel.Ins.SetNoCheckCount_Pic(2);
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/CollectBtn"));
		Assert.True(TestGame.Shown(TestGame.Ui("CollectPanel(Clone)/AlbumBtn/Prompt")));
		Assert.Equal("2", TestGame.Find(TestGame.Ui("CollectPanel(Clone)/AlbumBtn/Prompt/NumTxt")).GetComponent<Text>().text);
		TestGame.Click(TestGame.Ui("CollectPanel(Clone)/IllustratedBtn"));
		Assert.Null(GameObject.Find(TestGame.Ui("PokedexPanel(Clone)")));

		TestGame.Click(TestGame.Ui("CollectPanel(Clone)/AlbumBtn"));
		TestGame.Frames(2);
		Assert.Equal(0, GameModel.Ins.noCheckCount_Pic);
		Assert.False(TestGame.Shown(TestGame.Ui("CollectPanel(Clone)/AlbumBtn/Prompt")));
		Assert.Equal("1/1", TestGame.Find(Album + "Page").GetComponent<Text>().text);
		string page = Album + "Scroll View/Viewport/Content/Item_0/";
		Assert.True(TestGame.Shown(page + "Item_1/CompleteIcon"));
		Assert.False(TestGame.Shown(page + "Item_1/Picture/Icon"));
		Assert.False(TestGame.Shown(page + "Item_2/CompleteIcon"));
		Assert.Equal(250, TestGame.Find(page + "Item_2/Picture/Icon").GetComponent<RawImage>().texture.width);
		Assert.False(TestGame.Shown(page + "Item_4"));

		TestGame.Click(page + "Item_1");
		Assert.NotNull(GameObject.Find(TestGame.Ui("GameOverPanel(Clone)")));
		Assert.Same(PixelUtil.GetLocalData(101).pic, TestGame.Find(TestGame.Ui("GameOverPanel(Clone)/Frame/Pic")).GetComponent<RawImage>().texture);
	}

	[Fact]
	public void RightColourPaintsWrongColourShowsHalfTransparent()
	{
		Paint102();
		Assert.Equal("剩余格子：70", Count());
		Assert.NotNull(GameObject.Find(Colors + "Btn_Color_3"));
		Assert.Null(GameObject.Find(Colors + "Btn_Color_4"));

		// No brush yet: nothing is painted.
		Tap(2, 2);
		Assert.Equal(0f, Layer("FG").GetPixel(2, 2).a);

		Brush(3);
		Assert.Equal(0.5f, Layer("HighLight").GetPixel(3, 3).a);
		Assert.Equal(0f, Layer("HighLight").GetPixel(1, 1).a);
		Tap(2, 2);
		Assert.Equal("剩余格子：69", Count());
		Assert.Equal(1f, Layer("FG").GetPixel(2, 2).a);
		Assert.Equal(PixelUtil.GetBaseData(2).colorList[2], Layer("FG").GetPixel(2, 2));

		Tap(1, 0);
		Assert.Equal("剩余格子：69", Count());
		Assert.Equal(0.5f, Layer("FG").GetPixel(1, 0).a);
		// An empty cell takes no paint.
		Tap(0, 0);
		Assert.Equal(0f, Layer("FG").GetPixel(0, 0).a);
	}

	[Fact]
	public void BrushIdsOutOfRangeAreIgnored()
	{
		Paint102();
		Brush(2);
		ComponentInput.Ins.ClickBrushButton(0);
		TestGame.Frames(2);
		ComponentInput.Ins.ClickBrushButton(5);
		TestGame.Frames(2);
		Assert.Equal(2, ComponentBrush.Ins.brushID);
	}

	[Fact]
	public void LongPressSlidesThePaintAndOpensTheMagnifier()
	{
		Paint102();
		Brush(1);
		Mouse(Cell(0, 5), true, 20);
		Assert.False(ComponentConfig.Ins.enableSlide);
		TestGame.Frames(10);
		Assert.True(ComponentConfig.Ins.enableSlide);
		Assert.True(TestGame.Find(Panel + "Magnifier").activeSelf);
		Assert.True(TestGame.Find("Painter(Clone)/Magnifier").activeSelf);
		Mouse(Cell(1, 5), true, 2);
		Mouse(Cell(2, 5), true, 2);
		Mouse(Cell(2, 5), false, 3);
		Assert.False(ComponentConfig.Ins.enableSlide);
		Assert.False(TestGame.Find(Panel + "Magnifier").activeSelf);
		Assert.Equal("剩余格子：67", Count());
	}

	[Fact]
	public void PinchZoomsAndDragMovesTheView()
	{
		Paint102();
		Camera cam = TestGame.Find("Painter(Clone)/Camera").GetComponent<Camera>();
		Assert.Equal(1.25f, cam.orthographicSize, 3);
		for (int i = 0; i <= 10; i++)
		{
			Input.SetTouches(new Touch { position = new Vector2(600 - 10 * i, 360) }, new Touch { position = new Vector2(680 + 10 * i, 360), fingerId = 1 });
			TestGame.Frames(1);
		}
		Input.SetTouches();
		TestGame.Frames(1);
		Assert.True(cam.orthographicSize < 1f);

		Mouse(new Vector3(640, 360, 0), true);
		Mouse(new Vector3(540, 300, 0), true, 2);
		Mouse(new Vector3(540, 300, 0), false, 2);
		Assert.True(cam.transform.localPosition.x > 0);
		Assert.True(cam.transform.localPosition.y > 0);
	}

	[Fact]
	public void ReturnSavesTheProgressShownInTheAlbum()
	{
		Paint102();
		Brush(3);
		Tap(2, 2);
		TestGame.Click(Panel + "Btn_Return");
		Assert.Null(GameObject.Find("Painter(Clone)"));
		Assert.Null(GameObject.Find(Panel));
		Assert.True(File.Exists(PixelUtil.PixelPath + "102.datas"));
		Assert.True(File.Exists(PixelUtil.GetPNGFilePath(102)));
		Assert.Equal(3, PixelUtil.GetLocalData(102).datas[2, 2]);
		Texture2D shown = (Texture2D)TestGame.Find(Album + "Scroll View/Viewport/Content/Item_0/Item_2/Picture/Icon_1").GetComponent<RawImage>().texture;
		Assert.Equal(1f, shown.GetPixel(2, 2).a);
	}

	[Fact]
	public void PaintingEveryCellFinishesThePicture()
	{
		Paint102();
		for (int id = 1; id <= 4; id++)
		{
			Brush(id);
			foreach (Vector2 pos in ComponentPainter.Ins.brushIDPosDic[id].ToArray())
				Tap((int)pos.x, (int)pos.y);
		}
		TestGame.Until(() => GameObject.Find(TestGame.Ui("GameOverPanel(Clone)")) != null);
		Assert.Null(GameObject.Find("Painter(Clone)"));
		Assert.True(PixelUtil.GetProfile(102).finish);
		TestGame.Settle();

		// The server has it finished too.
		TestGame.ClearStatic(typeof(PixelUtil), "k_CurrPicProfileDic");
		GameModel.Ins.RequestAllPicture();
		TestGame.Until(() => PixelUtil.PixelProfileList.Count == 3);
		Assert.True(PixelUtil.GetProfile(102).finish);

		TestGame.Click(TestGame.Ui("GameOverPanel(Clone)/Btns/Btn_Save"));
		Assert.True(File.Exists(Application.persistentDataPath + "/Album/102.png"));
		// Sharing hides the buttons for the screenshot and shows them again.
		TestGame.Click(TestGame.Ui("GameOverPanel(Clone)/Btns/Btn_Share"));
		Assert.NotNull(GameObject.Find(TestGame.Ui("GameOverPanel(Clone)/Btns")));
	}

	[Fact]
	public void CheatFinishesWithTheCompletePicture()
	{
		Paint102();
		byte[,] baseData = (byte[,])PixelUtil.GetBaseData(2).datas.Clone();
		Brush(3);
		Tap(1, 0);
		TestGame.Click(Panel + "Btn_Cheat");
		TestGame.Until(() => GameObject.Find(TestGame.Ui("GameOverPanel(Clone)")) != null);
		Assert.True(PixelUtil.GetProfile(102).finish);
		Assert.Equal(baseData, PixelUtil.GetBaseData(2).datas);
		Texture2D pic = (Texture2D)TestGame.Find(TestGame.Ui("GameOverPanel(Clone)/Frame/Pic")).GetComponent<RawImage>().texture;
		Assert.Equal(PixelUtil.GetBaseData(2).colorList[1], pic.GetPixel(1, 0));
	}

	[Fact]
	public void GridTouchFindsTheCellUnderTheScreenPoint()
	{
		Paint102();
		Brush(4);
		// The top right corner cell is empty, (7, 1) is colour 4; a point beside the picture hits nothing.
		Tap(9, 9);
		Tap(7, 1);
		Assert.Equal(1f, Layer("FG").GetPixel(7, 1).a);
		Assert.Equal("剩余格子：69", Count());
		Mouse(new Vector3(100, 100, 0), true);
		Mouse(new Vector3(100, 100, 0), false, 2);
		Assert.Equal("剩余格子：69", Count());
	}
}
