/*
 * Checks that a plain start loads user 10001, three pictures and some food, and shows the town and
 * the shop button.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void LoginFillsTheModels()
	{
		TestGame.Start();
		Assert.Equal(10001u, UserModel.Ins.userId);
		Assert.Equal(3, GameModel.Ins.pictureDataList.Count);
		Assert.NotEmpty(GameModel.Ins.bagData.FoodDic);
		Assert.True(TestGame.Shown("Town/TownImage"));
		Assert.True(TestGame.Shown(TestGame.Ui("MainPanel(Clone)/ShopBtn")));
	}
}
