/*
 * Drives the tutorials in a game started with them enabled. Earlier tutorials are marked finished
 * before start, so each test begins at a chosen step. Each test then acts through pointer events
 * and reads back positions, hint objects, tutorial state and the active scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests
{
	private const string Shop = "UIStage/Canvas(Clone)/ShopPanel(Clone)/ShopBg/";

	/// <summary>
	/// Sends one horizontal drag of dx to the first drag handler at or above the object, runs two
	/// frames so the move applies, and returns the object's new local x.
	/// </summary>
	private static float Drag(string path, float dx)
	{
		PointerEventData data = new PointerEventData(EventSystem.current);
		data.delta = new Vector2(dx, 0);
		ExecuteEvents.ExecuteHierarchy(TestGame.Find(path), data, ExecuteEvents.dragHandler);
		TestGame.Frames(2);
		return TestGame.Find(path).transform.localPosition.x;
	}

	/// <summary>
	/// Uses the key format that TestGame.Start writes when tutorials are off. Passed as the prepare
	/// callback, it runs after the data folder is reset and before the game starts.
	/// </summary>
	private static void Done(params PixelTutorialType[] types)
	{
		foreach (PixelTutorialType type in types)
			PlayerPrefs.SetInt("Tutorial_" + type, 1);
	}

	private static bool Exists(string path)
	{
		return GameObject.Find(TestGame.Ui(path)) != null;
	}

	[Fact]
	public void HarvestRunsFirstThenGoHomeFollows()
	{
		TestGame.Start(true);
		TestGame.Until(() => Exists("TutorialRightSlide"));
		// Only a drag to the left is let through, until -305.
		Assert.Equal(0f, Drag("Town/TownImage", 200));
		// A drag of +200 leaves the town at 0, but -400 moves it the full distance and clears the
		// right-slide hint.
		Assert.Equal(-400f, Drag("Town/TownImage", -400));
		Assert.False(Exists("TutorialRightSlide"));
		TestGame.Click("Town/TownImage/Bean");
		TestGame.Until(() => PixelTutorialManager.IsDone(PixelTutorialType.Harvest));
		Assert.True(Exists("RewardPanel(Clone)"));

		// GoHome is next: it waits for the reward to be closed before its hint.
		Assert.False(PixelTutorialManager.IsDone(PixelTutorialType.GoHome));
		// Five frames with the reward still open must not bring the left-slide hint.
		TestGame.Frames(5);
		Assert.False(Exists("TutorialLeftSlide"));
		TestGame.Click(TestGame.Ui("RewardPanel(Clone)/CloseBtn"));
		TestGame.Until(() => Exists("TutorialLeftSlide"));
	}

	[Fact]
	public void GoHomeLeadsToTheHouse()
	{
		TestGame.Start(true, () => Done(PixelTutorialType.Harvest));
		TestGame.Until(() => Exists("TutorialLeftSlide"));
		// The direction is reversed here: a left drag of -200 is blocked and a right drag of 150
		// goes through.
		Assert.Equal(0f, Drag("Town/TownImage", -200));
		Assert.Equal(150f, Drag("Town/TownImage", 150));
		Assert.False(Exists("TutorialLeftSlide"));
		// Locked while the house is to be tapped.
		Assert.Equal(150f, Drag("Town/TownImage", 100));
		TestGame.Click("Town/TownImage/HomeBtn");
		TestGame.Until(() => PixelTutorialManager.IsDone(PixelTutorialType.GoHome));
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ShoppingWaitsForHomeThenBuysFood()
	{
		TestGame.Start(true, () => Done(PixelTutorialType.Harvest, PixelTutorialType.GoHome));
		// Ten frames in town without a tip show that Shopping waits for the home scene.
		TestGame.Frames(10);
		Assert.False(Exists("PopTips(Clone)"));
		TestGame.Click("Town/TownImage/HomeBtn");
		TestGame.Until(() => Exists("PopTips(Clone)"));
		TestGame.Until(() => !Exists("PopTips(Clone)"));
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/ShopBtn"));
		TestGame.Until(() => GameObject.Find(Shop + "Scroll View/Viewport/Content/Item_0/Item_1") != null);
		// The same item is clicked twice before agreeing, and the test then expects two of item
		// 1002 in the bag.
		TestGame.Click(Shop + "Scroll View/Viewport/Content/Item_0/Item_1");
		TestGame.Click(Shop + "Scroll View/Viewport/Content/Item_0/Item_1");
		TestGame.Click(Shop + "Confirm/ConfirmBg/Agree");
		TestGame.Until(() => GameObject.Find(Shop + "Prompt") != null);
		TestGame.Click(Shop + "Prompt");
		TestGame.Until(() => PixelTutorialManager.IsDone(PixelTutorialType.Shopping));
		Assert.Equal(2, GameModel.Ins.bagData.GetItemCount(1002));
	}

	[Fact]
	public void FinishedTutorialsDoNotRunAgain()
	{
		TestGame.Start(true, () => Done(PixelTutorialType.Harvest, PixelTutorialType.GoHome, PixelTutorialType.Shopping));
		TestGame.Frames(10);
		Assert.False(Exists("PopTips(Clone)"));
		// With all three tutorials done, the drag moves freely and no tip shows in town or at
		// home.
		Assert.Equal(-100f, Drag("Town/TownImage", -100));
		TestGame.Click("Town/TownImage/HomeBtn");
		TestGame.Frames(10);
		Assert.False(Exists("PopTips(Clone)"));
	}
}
