/*
 * Checks how the town and home views follow model changes in a game started without tutorials. It
 * covers the bean pile, collecting and the reward pages, the bag badge, scene changes, and the
 * actor during the mole's trip.
 */
using System.Collections.Generic;
using ClientProto;
using commonproto;
using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WorldTests
{
	private const string Reward = "UIStage/Canvas(Clone)/RewardPanel(Clone)/";

	/// <summary>
	/// Visibility of the pile and its three stages. Shown needs the object to be active and its
	/// scale not zero.
	/// </summary>
	private static bool[] Pile()
	{
		return new[] { TestGame.Shown("Town/TownImage/Bean"), TestGame.Shown("Town/TownImage/Bean/Bean_1"), TestGame.Shown("Town/TownImage/Bean/Bean_2"), TestGame.Shown("Town/TownImage/Bean/Bean_3") };
	}

	[Fact]
	public void BeanPileFollowsTheScore()
	{
		TestGame.Start();
		Assert.Equal(new[] { true, false, true, false }, Pile());
		// Scores 8 and 9 give stages 1 and 2, and 15 and 16 give stages 2 and 3, so the stage
		// changes between 8 and 9 and between 15 and 16.
		int[] scores = { 8, 9, 15, 16 };
		bool[][] piles = { new[] { true, true, false, false }, new[] { true, false, true, false }, new[] { true, false, true, false }, new[] { true, false, false, true } };
		for (int i = 0; i < 4; i++)
		{
			// Only the score changes, and the pile is read right after with no frame run.
			UserModel.Ins.SetInfo(UserModel.Ins.userId, UserModel.Ins.gold, scores[i]);
			Assert.Equal(piles[i], Pile());
		}
		UserModel.Ins.SetInfo(UserModel.Ins.userId, UserModel.Ins.gold, 0);
		Assert.False(TestGame.Shown("Town/TownImage/Bean"));
	}

	[Fact]
	public void CollectingBeansTurnsScoreIntoGoldAndRewards()
	{
		TestGame.Start();
		TestGame.Click("Town/TownImage/Bean");
		TestGame.Until(() => GameObject.Find(Reward) != null);
		// After collecting, gold is 112, the pile is hidden, two items and one picture count as
		// unseen, and the picture list grows from three to four.
		Assert.Equal(112, UserModel.Ins.gold);
		Assert.False(TestGame.Shown("Town/TownImage/Bean"));
		Assert.Equal(2, GameModel.Ins.noCheckCount_Item);
		Assert.Equal(1, GameModel.Ins.noCheckCount_Pic);
		Assert.Equal(4, GameModel.Ins.pictureDataList.Count);

		// An item page, then the new picture's page.
		Assert.True(TestGame.Shown(Reward + "Scroll View/Viewport/Content/Item_0/ItemView"));
		Assert.Equal(2, TestGame.Find(Reward + "Scroll View/Viewport/Content/Item_0/ItemView/Viewport/Content").transform.childCount);
		Assert.True(TestGame.Shown(Reward + "Scroll View/Viewport/Content/Item_1/PictureView"));
		Assert.False(TestGame.Shown(Reward + "LeftArrowBtn"));
		// After the right arrow and two frames, the snap is on page 1, the last page, so only the
		// left arrow shows.
		TestGame.Click(Reward + "RightArrowBtn");
		TestGame.Frames(1);
		Assert.Equal(1, TestGame.Find(Reward + "Scroll View").GetComponent<ScrollRectHorizontalSnap>().Index);
		Assert.True(TestGame.Shown(Reward + "LeftArrowBtn"));
		Assert.False(TestGame.Shown(Reward + "RightArrowBtn"));
		TestGame.Click(Reward + "CloseBtn");
		// The panel is gone after the close click's single frame.
		Assert.Null(GameObject.Find(Reward));
	}

	[Fact]
	public void BagBadgeFollowsTheUnseenItemCount()
	{
		const string badge = "UIStage/Canvas(Clone)/MainPanel(Clone)/BagBtn/Prompt";
		TestGame.Start();
		Assert.False(TestGame.Shown(badge));
		TestGame.Click("Town/TownImage/Bean");
		TestGame.Until(() => GameObject.Find(Reward) != null);
		Assert.True(TestGame.Shown(badge));
		// The badge shows the same unseen count of 2 that the reward set, and opening the bag
		// hides it.
		Assert.Equal("2", TestGame.Find(badge + "/NumTxt").GetComponent<Text>().text);
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/BagBtn"));
		Assert.False(TestGame.Shown(badge));
	}

	[Fact]
	public void RewardWithoutItemsShowsOnlyPicturePages()
	{
		TestGame.Start();
		// Builds a reward with one picture and no items and opens the panel directly through
		// PixelRoot, without the server.
		SCNotifyRewardItem_0x3310 msg = new SCNotifyRewardItem_0x3310();
		msg.pictures.Add(new MoleRewardPicture { picid = 102 });
		PixelRoot.GetInstance().ActiveDialog(ModuleType.REWARD_PANEL, msg);
		TestGame.Frames(2);
		// A single page holds only the picture view, and there are no arrows because there is
		// nothing to page to.
		Assert.Equal(1, TestGame.Find(Reward + "Scroll View/Viewport/Content").transform.childCount);
		Assert.False(TestGame.Shown(Reward + "Scroll View/Viewport/Content/Item_0/ItemView"));
		Assert.True(TestGame.Shown(Reward + "Scroll View/Viewport/Content/Item_0/PictureView"));
		Assert.False(TestGame.Shown(Reward + "LeftArrowBtn"));
		Assert.False(TestGame.Shown(Reward + "RightArrowBtn"));
	}

	[Fact]
	public void SceneChangeGoesHomeAndBack()
	{
		TestGame.Start();
		TestGame.Click("Town/TownImage/HomeBtn");
		// The scene has switched within the click's one frame, while the loading tips stay for a
		// few frames more.
		Assert.Equal("Home", SceneManager.GetActiveScene().name);
		Assert.Null(GameObject.Find("Town"));
		Assert.NotNull(GameObject.Find(TestGame.Ui("TestLoadingTips(Clone)")));
		TestGame.Frames(5);
		Assert.Null(GameObject.Find(TestGame.Ui("TestLoadingTips(Clone)")));
		Assert.NotNull(GameObject.Find(TestGame.Ui("MainPanel(Clone)/ShopBtn")));
		TestGame.Click("Home/HomeImage/TownBtn");
		Assert.Equal("Town", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameObject.Find("Town/TownImage/Bean"));
	}

	[Fact]
	public void ActorHidesWhileTheMoleIsAway()
	{
		TestGame.Start();
		TestGame.Click("Town/TownImage/HomeBtn");
		// The actor is the container's first child and is hidden by zero scale, not by
		// deactivation.
		Transform actor = TestGame.Find("Home/HomeImage/ActorContainer").transform.GetChild(0);
		Assert.NotEqual(Vector3.zero, actor.localScale);
		// Each request is awaited through the mole state. The actor is hidden at GO_HOME and
		// FINISH and shown again at NONE, after which the reward panel opens.
		GameModel.Ins.RequestGoDungeon();
		TestGame.Until(() => MoleModel.Ins.state == (uint)State.GO_HOME);
		Assert.Equal(Vector3.zero, actor.localScale);
		GameModel.Ins.RequestGoHome();
		TestGame.Until(() => MoleModel.Ins.state == (uint)State.FINISH);
		Assert.Equal(Vector3.zero, actor.localScale);
		GameModel.Ins.RequestGetRewardItem();
		TestGame.Until(() => MoleModel.Ins.state == (uint)State.NONE);
		Assert.NotEqual(Vector3.zero, actor.localScale);
		TestGame.Until(() => GameObject.Find(Reward) != null);
	}
}
