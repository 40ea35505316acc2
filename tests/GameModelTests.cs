using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameModelTests
{
	private static PictureData Picture(int id)
	{
		return GameModel.Ins.pictureDataList.Find(p => p.logicID == id);
	}

	[Fact]
	public void PictureSyncAddsDeletesAndReportsFinished()
	{
		// The phone holds 102 finished and an extra 999; the server has 101 (finished), 102, 103.
		TestGame.Start(prepare: () =>
		{
			PixelUtil.ModifyProfile(102, 2, true);
			PixelUtil.ModifyProfile(999, 1, false);
			PixelUtil.SaveProfile();
		});
		Assert.Equal(new[] { 101, 102, 103 }, PixelUtil.PixelProfileList.Select(p => p.id).OrderBy(i => i));
		Assert.Equal(1, Picture(101).state);
		Assert.NotNull(PixelUtil.GetLocalData(103));

		// Forget the phone's records: the server now says 102 is finished, as reported.
		TestGame.ClearStatic(typeof(PixelUtil), "k_CurrPicProfileDic");
		TestGame.ClearStatic(typeof(PixelUtil), "k_CurrPicDataDic");
		GameModel.Ins.RequestAllPicture();
		TestGame.Until(() => PixelUtil.PixelProfileList.Count == 3);
		Assert.Equal(1, Picture(102).state);
		Assert.Equal(0, Picture(103).state);
	}

	[Fact]
	public void ShopSortsByPosAndSellsOutLimitedGoods()
	{
		TestGame.Start();
		MallData mall = null;
		GameModel.Ins.AddEventListener("notifyAllShopInfo", e => mall = (MallData)e.EventObj);
		GameModel.Ins.AddEventListener("notifySycnShopInfo", e => mall = (MallData)e.EventObj);
		GameModel.Ins.RequestAllShopInfo();
		TestGame.Until(() => mall != null);
		Assert.Equal(new[] { 1002, 2001, 1001, 3001, 2002, 3003 }, mall.SortedShopDataDic.Keys);
		Assert.Equal(0, mall.ShopDataDic[2001].state);

		// 2001 is limited to two.
		GameModel.Ins.RequestShopping(2001);
		TestGame.Settle();
		Assert.Equal(0, mall.ShopDataDic[2001].state);
		GameModel.Ins.RequestShopping(2001);
		TestGame.Settle();
		Assert.Equal(-1, mall.ShopDataDic[2001].state);
		Assert.Equal(3, GameModel.Ins.bagData.GetItemCount(2001));
		Assert.Equal(3, GameModel.Ins.bagData.PropsDic[2001].count);
		Assert.Equal(40, UserModel.Ins.gold);
	}

	[Fact]
	public void RefusedRequestShowsItsErrorText()
	{
		TestGame.Start();
		GameModel.Ins.RequestFinishPicture(12345);
		TestGame.Until(() => GameObject.Find(TestGame.Ui("PopItem(Clone)")) != null);
		Assert.Equal(LanguageConfig.GetText("UI_Error171"), TestGame.Find(TestGame.Ui("PopItem(Clone)/Text")).GetComponent<Text>().text);
		TestGame.Frames(100);
		Assert.Null(GameObject.Find(TestGame.Ui("PopItem(Clone)")));
	}

	[Fact]
	public void RefusedRequestLeavesNoLoadingView()
	{
		TestGame.Start();
		GameModel.Ins.RequestShopping(9999);
		Assert.True(TestGame.LoadingShown());
		TestGame.Until(() => GameObject.Find(TestGame.Ui("PopItem(Clone)")) != null);
		Assert.False(TestGame.LoadingShown());
	}

	[Fact]
	public void PixelUtilSavesAndLoadsProfilesAndPixels()
	{
		TestGame.Start();
		PixelLocalData local = PixelUtil.GetLocalData(102);
		local.datas[1, 0] = 2;
		local.pic.SetPixel(1, 0, new Color(1, 0, 0, 1));
		PixelUtil.SaveLocalPixel(102);
		PixelUtil.ModifyProfile(102, 2, false);
		PixelUtil.SaveProfile();

		TestGame.ClearStatic(typeof(PixelUtil), "k_CurrPicProfileDic");
		TestGame.ClearStatic(typeof(PixelUtil), "k_CurrPicDataDic");
		PixelUtil.LoadProfile();
		Assert.Equal(3, PixelUtil.PixelProfileList.Count);
		Assert.Equal(2, PixelUtil.GetProfile(102).typeID);
		PixelUtil.LoadLocalPixel(102);
		local = PixelUtil.GetLocalData(102);
		Assert.Equal(2, local.datas[1, 0]);
		Assert.Equal(0, local.datas[0, 0]);
		Assert.Equal(new Color(1, 0, 0, 1), local.pic.GetPixel(1, 0));
	}
}
