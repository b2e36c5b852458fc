using UnityEngine;
using Xunit;

// The coin shop's jobs: the shop paid in stones (CoinShopController) and buying stones through the
// store (CoinController), whose billing stand-in answers unpaid.
public class CoinShopTests : ShopScene
{
	public CoinShopTests()
	{
		GamePay.instance.Reset();
	}

	MasterStoneModel LoadStones()
	{
		Run(GameCore.instance.LoadC<CoinController>().DataLoad(), () => Shown<PayWindowAction>() != null);
		server.Requests.Clear();
		return MasterStoneModel.Find(x => x.id == 1);
	}

	[Fact]
	public void TheShopLoadsItsLineUpThenOpensTheList()
	{
		Run(GameCore.instance.LoadC<CoinShopController>().DataLoad(), () => Shown<CoinShopTradeListAction>() != null);

		Assert.NotNull(Sent("coin_shop/data_load"));
		var shop = MasterItemShopModel.Find(x => x.id == 1);
		Assert.True(shop.isPlaceCoinShop && shop.isOpen && shop.checkConsume);
		Assert.Single(MasterItemShopModel.FindAll(x => x.isPlaceCoinShop));
	}

	[Fact]
	public void BuyingWithStonesSendsTheShopIdAndAppliesTheAnswer()
	{
		Run(GameCore.instance.LoadC<CoinShopController>().DataLoad(), () => Shown<CoinShopTradeListAction>() != null);
		Run(GameCore.instance.LoadC<CoinShopController>().Execute(MasterItemShopModel.Find(x => x.id == 1)));

		Assert.Equal("1", Sent("coin_shop/execute")["master_item_shop_id"]);
		Assert.Equal(0, UserModel.myUser.gameCoin);
		Assert.Equal(5, UserItemModel.Find(x => x.id == 4).count);
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void TheStoneShopLoadsItsOffersThenOpensThePayWindow()
	{
		MasterStoneModel stone = LoadStones();

		Assert.Equal("stone_100", stone.code);
		Assert.Contains(stone, MasterStoneModel.shops);
		Assert.NotNull(Shown<PayWindowAction>());
	}

	[Fact]
	public void APurchaseEndsUnpaidWhenTheStoreHasNoBilling()
	{
		LoadStones();
		Run(GameCore.instance.LoadC<CoinController>().Execute(1));

		Assert.False(GamePay.instance.isProduct);
		Assert.Equal(GamePay.Status.None, GamePay.instance.paymentStatus);
		Assert.Null(Sent("shop/execute_pay"));
		Assert.Equal(5, UserModel.myUser.gameCoin);
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void AFailedStorePurchaseIsNeverSentToTheServer()
	{
		MasterStoneModel stone = LoadStones();
		Run(GameCore.instance.LoadC<CoinController>().ExecutePhase1(stone));

		Assert.Equal(GamePay.Status.FailedForPurchase, GamePay.instance.paymentStatus);
		Assert.Equal(3, GamePay.instance.response);
		Assert.Null(Sent("shop/execute_pay"));
		Assert.Equal(5, UserModel.myUser.gameCoin);
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void ALeftOverPurchaseIsSentWithItsReceiptForVerification()
	{
		MasterStoneModel stone = LoadStones();
		// only the billing stand-in's test hook reports a purchase
		GoogleIABManager.ReportPurchaseForTest("stone_100", "sig==", "{\"orderId\":\"A1\"}");
		Engine.Run(3, () => false);
		// what the pay window starts for a purchase left over: restore (fails, unpaid store), then verification
		Run(GameCore.instance.LoadC<CoinController>().ExecutePhase4(stone), () => Sent("shop/execute_pay") != null && !GameApi.isExecute);

		var form = Sent("shop/execute_pay");
		Assert.Equal(WWW.EscapeURL("{\"orderId\":\"A1\"}"), form["receipt"]);
		Assert.Equal(WWW.EscapeURL("sig=="), form["signature"]);
		Assert.Equal("1", form["master_stone_id"]);
		Assert.False(form.ContainsKey("debug"));
		// the stand-in server cannot verify a store receipt: nothing is granted, the purchase is kept for another try
		Engine.Run(10, () => false);
		Assert.Equal(5, UserModel.myUser.gameCoin);
		Assert.Equal("stone_100", GamePay.instance.purchaseProductId);
	}
}
