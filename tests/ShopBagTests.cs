using LibraEx.UnityComponents;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopBagTests
{
	private const string Shop = "UIStage/Canvas(Clone)/ShopPanel(Clone)/ShopBg/";
	private const string Page = Shop + "Scroll View/Viewport/Content/";
	private const string Bag = "UIStage/Canvas(Clone)/BagPanel(Clone)/BaseBg/BagBg/";
	private const string Suitcase = "UIStage/Canvas(Clone)/SuitcasePanel(Clone)/BaseBg/Bg/";

	private static string Text(string path)
	{
		return TestGame.Find(path).GetComponent<Text>().text;
	}

	private static void OpenShop()
	{
		TestGame.Start();
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/ShopBtn"));
		TestGame.Settle();
	}

	// Two taps on a good open the confirmation; Agree buys it.
	private static string Buy(string item)
	{
		TestGame.Click(Page + item);
		TestGame.Click(Page + item);
		if (GameObject.Find(Shop + "Confirm") == null)
			return null;
		TestGame.Click(Shop + "Confirm/ConfirmBg/Agree");
		TestGame.Settle();
		return Text(Shop + "Prompt/PromptTxt");
	}

	[Fact]
	public void BuyingWithEnoughGold()
	{
		OpenShop();
		// Goods in PosID order: the first is 1002.
		Assert.Equal("串烤海琴花", Text(Page + "Item_0/Item_1/Name"));
		TestGame.Click(Page + "Item_0/Item_1");
		Assert.Equal(ItemConfig.GetDef(1002).Desc, Text(Shop + "Description/Desc"));
		Assert.Null(GameObject.Find(Shop + "Confirm"));
		Assert.Equal("购买成功", Buy("Item_0/Item_1"));
		Assert.Equal("80", Text(Shop + "Title/Gold/Num"));
		Assert.Equal(2, GameModel.Ins.bagData.GetItemCount(1002));
		TestGame.Click(Shop + "Prompt");
		Assert.Null(GameObject.Find(Shop + "Prompt"));
	}

	[Fact]
	public void NotEnoughGoldOnThePaddedLastPage()
	{
		OpenShop();
		TestGame.Click(Shop + "RightArrow");
		Assert.Equal(1, TestGame.Find(Shop + "Scroll View").GetComponent<ScrollRectHorizontalSnap>().Index);
		// Six goods, four a page: the second page holds two and two empty slots.
		Assert.True(TestGame.Shown(Page + "Item_1/Item_2"));
		Assert.False(TestGame.Shown(Page + "Item_1/Item_3"));
		Assert.False(TestGame.Shown(Page + "Item_1/Item_4"));
		Assert.Equal("摩尔豆不足", Buy("Item_1/Item_2"));
		Assert.Equal(100, UserModel.Ins.gold);
	}

	[Fact]
	public void LimitedGoodSellsOut()
	{
		OpenShop();
		Assert.False(TestGame.Find(Page + "Item_0/Item_2/SoldOut").activeSelf);
		Buy("Item_0/Item_2");
		TestGame.Click(Shop + "Prompt");
		Buy("Item_0/Item_2");
		Assert.True(TestGame.Find(Page + "Item_0/Item_2/SoldOut").activeSelf);
		Assert.Null(Buy("Item_0/Item_2"));
		TestGame.Click(Shop + "Title/BackBtn");
		Assert.Null(GameObject.Find(Shop));
	}

	private static Transform Cells(string panel)
	{
		return TestGame.Find(Bag + panel + "/Scroll View").transform;
	}

	[Fact]
	public void BagBrowsesAndKeepsItsCellsWhenItShrinks()
	{
		TestGame.Start();
		GameModel.Ins.SetNoCheckCount_Item(3);
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/BagBtn"));
		Assert.Equal(0, GameModel.Ins.noCheckCount_Item);
		Transform food = Cells("FoodPnl");
		Assert.Equal(2, food.childCount);
		Assert.Equal("胡萝卜", food.GetChild(0).Find("Name").GetComponent<Text>().text);
		Assert.Equal("3", food.GetChild(0).Find("Count").GetComponent<Text>().text);
		Assert.Equal(2, Cells("PropsPnl").childCount);

		// Browsing: a tap sends nothing and the bag stays; the tabs switch.
		TestGame.Click(Bag + "FoodPnl/Scroll View/Item(Clone)");
		Assert.NotNull(GameObject.Find(Bag));
		TestGame.Click(Bag + "Type/Header/Specialty");
		Assert.True(TestGame.Find(Bag + "SpecialtyPnl").activeInHierarchy);

		// The bag loses 1001: both cells stay, the last one is emptied and hidden.
		GameModel.Ins.bagData.SetItemCount(1001, 0);
		GameModel.Ins.DispatchEvent("notifyAllItemsInfo");
		Assert.Equal(2, food.childCount);
		Assert.Equal("串烤海琴花", food.GetChild(0).Find("Name").GetComponent<Text>().text);
		Assert.False(food.GetChild(1).gameObject.activeSelf);
	}

	[Fact]
	public void SuitcaseSlotIsFilledFromTheBag()
	{
		TestGame.Start();
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/SuitcaseBtn"));
		TestGame.Settle();
		Assert.True(TestGame.Shown(Suitcase + "Props/Add_1/Img_3"));
		Assert.False(TestGame.Shown(Suitcase + "Props/Add_2/Img_3"));

		TestGame.Click(Suitcase + "Props/Add_2");
		Assert.True(TestGame.Find(Bag + "PropsPnl").activeInHierarchy);
		Assert.Equal(new Color(0, 0, 0, 0.5f), TestGame.Find(Bag + "Type/Header/Food/On").GetComponent<Image>().color);
		TestGame.Click(Bag + "Type/Header/Food");
		Assert.True(TestGame.Find(Bag + "PropsPnl").activeInHierarchy);

		TestGame.Click(Bag + "PropsPnl/Scroll View/Item(Clone)");
		Assert.Null(GameObject.Find(Bag));
		TestGame.Settle();
		Assert.Equal(2001, GameModel.Ins.suitcaseData.RightProp.def.ID);
		Assert.True(TestGame.Shown(Suitcase + "Props/Add_2/Img_3"));
	}

	[Fact]
	public void SuitcaseCancelEmptiesEverySlotAndClosesWhenTheMoleLeaves()
	{
		TestGame.Start();
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/SuitcaseBtn"));
		TestGame.Settle();
		TestGame.Click(Suitcase + "CancelBtn");
		TestGame.Settle();
		Assert.Null(GameModel.Ins.suitcaseData.Food);
		Assert.False(TestGame.Shown(Suitcase + "Food/Add/Img_3"));
		Assert.False(TestGame.Shown(Suitcase + "Blessing/Add/Img_3"));
		Assert.False(TestGame.Shown(Suitcase + "Props/Add_1/Img_3"));
		GameModel.Ins.RequestGoDungeon();
		TestGame.Until(() => GameObject.Find(Suitcase) == null);
	}

	[Fact]
	public void GuideClosesOnNextStep()
	{
		TestGame.Start();
		TestGame.Click(TestGame.Ui("MainPanel(Clone)/GuideBtn"));
		TestGame.Click(TestGame.Ui("GuidePanel(Clone)/GuideBG/TopPanel/Mask/Grid/Part3/NextStep"));
		Assert.Null(GameObject.Find(TestGame.Ui("GuidePanel(Clone)")));
	}
}
