/*
 * Drives TownController and ItemController coroutines against the test server and checks the form
 * each step posts and the static user models after it. The constructor loads three master items,
 * two goods of town 1, one compose recipe needing two of item 1 and 100 money, and a user holding
 * three of item 1. Each test runs one controller step through Run, then reads the posted form back
 * with Sent and the resulting windows with Shown.
 */
using UnityEngine;
using Xunit;

// The town shop's jobs (TownController, ItemController): buying, selling and composing items.
public class TownShopTests : ShopScene
{
	public TownShopTests()
	{
		GameValue.SetDataForMaster(new JsonObject("{\"master_item\":[{\"id\":1,\"name\":\"回復薬\",\"category\":1,\"sell\":10},{\"id\":2,\"name\":\"銅の剣\",\"category\":4,\"sell\":120},{\"id\":3,\"name\":\"上回復薬\",\"category\":1,\"sell\":40}],"
			+ "\"master_town_goods\":[{\"id\":7,\"master_town_id\":1,\"master_item_id\":2},{\"id\":8,\"master_town_id\":1,\"master_item_id\":1}],"
			+ "\"master_compose_item\":[{\"id\":5,\"master_town_id\":1,\"master_item_id\":3,\"need_money\":100}],\"master_compose_item_condition\":[{\"id\":1,\"master_compose_item_id\":5,\"master_item_id\":1,\"count\":2}]}"));
		GameValue.SetDataForUser(new JsonObject("{\"user_item\":[{\"id\":1,\"master_item_id\":1,\"count\":3,\"user_unit_id\":0,\"status\":1}]}"));
	}

	[Fact]
	public void BuyingSendsTheGoodsAndAppliesTheNewMoneyAndItems()
	{
		Run(GameCore.instance.LoadC<TownController>().ShopExecute(MasterTownGoodsModel.Find(x => x.id == 7), null, 2));

		var form = Sent("item/buy");
		Assert.Equal("7", form["master_town_goods_id"]);
		Assert.Equal("0", form["user_unit_id"]);
		Assert.Equal("2", form["count"]);
		// The user starts at 1000, as the failing buy shows, and the master data gives no buy
		// price, so 880 is what the server's answer sets.
		Assert.Equal(880, UserModel.myUser.gameMoney);
		Assert.Equal(1, UserItemModel.GetItemsCount(2));
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void ABuyThatFailsLeavesMoneyAndItemsAndTellsOfTheError()
	{
		// With the server stopped the request fails, so the money and the items must stay as they
		// were and a warning must still open.
		server.Stop();
		Run(GameCore.instance.LoadC<TownController>().ShopExecute(MasterTownGoodsModel.Find(x => x.id == 7), null, 1));

		Assert.True(GameApi.isResultError);
		Assert.Equal(1000, UserModel.myUser.gameMoney);
		Assert.Equal(0, UserItemModel.GetItemsCount(2));
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void WeaponsAndGuardsGetTheEquipConfirmOtherGoodsThePlainOne()
	{
		// Goods 7 sells item 2 of category 4 and gets the equip confirm; goods 8 sells item 1 of
		// category 1 and gets the plain one.
		Run(GameCore.instance.LoadC<TownController>().ShopConfirm(MasterTownGoodsModel.Find(x => x.id == 7)));
		Assert.NotNull(Shown<ItemBuyConfirmForEquipAction>());
		Assert.Null(Shown<ItemBuyConfirmAction>());

		Run(GameCore.instance.LoadC<TownController>().ShopConfirm(MasterTownGoodsModel.Find(x => x.id == 8)));
		Assert.NotNull(Shown<ItemBuyConfirmAction>());
	}

	[Fact]
	public void SellingSendsThePagesSelectionAndAppliesTheAnswer()
	{
		Run(GameCore.instance.LoadC<TownController>().Sell());
		// The selection is made on the page that Sell opened, and SellListExecute sends it from
		// there, so Sell has to run first.
		ItemSellPageAction.instance.selects.Add(UserItemModel.Find(x => x.id == 1));
		Run(GameCore.instance.LoadC<TownController>().SellListExecute());

		// Entry id 1 holds three of item 1; after the answer the whole entry is gone and the money
		// is 1015.
		Assert.Equal("1", Sent("item/sell_list")["user_item_id_list"]);
		Assert.Equal(1015, UserModel.myUser.gameMoney);
		Assert.Null(UserItemModel.Find(x => x.id == 1));
	}

	[Fact]
	public void ComposingSendsTheRecipeAndAppliesTheAnswer()
	{
		// The recipe wants two of item 1 and the user holds three, so it holds now; after the
		// compose answer is applied it no longer does.
		Assert.True(MasterComposeItemModel.Find(x => x.id == 5).CheckCompose());
		Run(GameCore.instance.LoadC<TownController>().List2());
		Run(GameCore.instance.LoadC<TownController>().ComposeExecute(MasterComposeItemModel.Find(x => x.id == 5), null, 1));

		var form = Sent("compose_item/execute");
		Assert.Equal("5", form["master_compose_item_id"]);
		Assert.Equal("1", form["count"]);
		Assert.Equal(900, UserModel.myUser.gameMoney);
		Assert.Equal(1, UserItemModel.GetItemsCount(3));
		Assert.False(MasterComposeItemModel.Find(x => x.id == 5).CheckCompose());
	}

	[Fact]
	public void TheFirstVisitIsReportedThenTheTutorialShown()
	{
		Assert.True(UserModel.myUser.isFirstForTown);
		Run(GameCore.instance.LoadC<TownController>().First());

		Assert.Equal("town", Sent("tutorial/first_access")["type"]);
		Assert.False(UserModel.myUser.isFirstForTown);
		Assert.NotNull(Shown<TutorialFirstAccessAction>());
	}

	[Fact]
	public void AFullBagShowsTheWarning()
	{
		Run(GameCore.instance.LoadC<ItemController>().WarningCount());
		Assert.NotNull(Shown<WarningAction>());
	}
}
