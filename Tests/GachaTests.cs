/*
 * Runs GachaController's load, draw and decide coroutines for a logged-in user. It checks the
 * posted gacha/execute fields and the unit, book and offer models they change. The constructor
 * empties units and gacha history, so each test starts from nothing. LoadOffers fills
 * InfoGachaModel with offers 5 and 6, which the draw tests select through
 * GameValue.selectInfoGachaId.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The gacha job: its offers loaded from the server, a draw and a reset draw with its decision.
public class GachaTests : ServerScene
{
	public GachaTests()
	{
		LoadUser();
		// the login chain runs on to the title's warning (no user/check_total_login answer): let it end, clear it
		Engine.Run(3000);
		GameCore.instance.Refresh(false);
		// Units and gacha history start empty, so the drawn units are the only ones counted
		// afterwards.
		UserUnitModel.Set(new JsonObject("[]").GetObject());
		UserGachaModel.Set(new JsonObject("[]").GetObject());
	}

	/// <summary>
	/// Passed to Run as a method group and used as its stop condition.
	/// </summary>
	static bool Shown<T>()
	{
		return GameCore.instance.Main.GetComponentInChildren<T>() != null;
	}

	void LoadOffers()
	{
		// Type 2 is the tab that gets selected, and the top screen keeps it as PrevSelectType.
		Run(GameCore.instance.LoadC<GachaController>().DataLoad(2), Shown<GachaTopAction>);
	}

	[Fact]
	public void OpeningTheGachaLoadsItsOffersAndShowsTheTop()
	{
		LoadOffers();

		Assert.Equal(new List<int> { 5, 6 }, InfoGachaModel.FindAll(x => true).ConvertAll(x => x.id));
		Assert.Equal(2, GachaTopAction.PrevSelectType);
	}

	[Fact]
	public void ADrawAppliesTheDrawnUnitsAndUsesUpTheOffer()
	{
		LoadOffers();
		InfoGachaModel offer = InfoGachaModel.Find(x => x.id == 5);
		Assert.True(offer.isDrawForCount && offer.checkConsume);
		GameValue.selectInfoGachaId = 5;
		// A single draw of offer 5 sends no decide_flag. The drawn units 21 and 22 fill the empty
		// unit list, and the book entry for master unit 1 reaches getFlg 2.
		Run(GameCore.instance.LoadC<GachaController>().Execute(1), Shown<GachaExecuteAction>);

		Assert.Equal("5", Sent("gacha/execute")["info_gacha_id"]);
		Assert.Equal("1", Sent("gacha/execute")["count"]);
		Assert.False(Sent("gacha/execute").ContainsKey("decide_flag"));
		Assert.Equal(new List<int> { 21, 22 }, UserUnitModel.GetAllUnits().ConvertAll(x => x.id));
		Assert.Equal(2, UserUnitBookModel.Find(x => x.masterUnitId == 1).getFlg);
		// the day's one draw is used and the stones are gone
		Assert.False(offer.isDrawForCount);
		Assert.False(offer.checkConsume);
	}

	[Fact]
	public void AResetDrawShowsTheCandidatesAndDecidingShowsTheResult()
	{
		LoadOffers();
		GameValue.selectInfoGachaId = 6;
		// The reset draw posts decide_flag "0" to see the candidates; Decide posts the same offer
		// again with "1".
		Run(GameCore.instance.LoadC<GachaController>().Execute(1, true), Shown<GachaExecuteAction>);
		Assert.Equal("0", Sent("gacha/execute")["decide_flag"]);

		Run(GameCore.instance.LoadC<GachaController>().Decide(), Shown<GachaResultAction>);
		Assert.Equal("1", Sent("gacha/execute")["decide_flag"]);
		Assert.Equal("6", Sent("gacha/execute")["info_gacha_id"]);
	}

	[Fact]
	public void ATicketDrawIsOfferedOnlyWithAsManyTicketsAsItCosts()
	{
		// The offer costs 3 of item 1 while the user holds only 2, so checkConsume comes out
		// false.
		Serve("gacha/info_data", "{\"status\":true,\"info_gacha\":[{\"id\":6,\"type\":5,\"item_id\":1,\"consume\":3,\"count\":0}]}");
		GameValue.SetDataForUser(new JsonObject("{\"user_item\":[{\"id\":7,\"master_item_id\":1,\"count\":2}]}"));
		LoadOffers();

		Assert.False(InfoGachaModel.Find(x => x.id == 6).checkConsume);
	}

	[Fact]
	public void AFailedDrawShowsTheErrorAndChangesNothing()
	{
		// With a URL the request cannot reach, the draw fails. The warning is shown, no units are
		// added and the draw screen never opens.
		GameApi.url = "http://127.0.0.1:1/";
		GameValue.selectInfoGachaId = 5;
		Run(GameCore.instance.LoadC<GachaController>().Execute(10), Shown<WarningAction>);

		Assert.Empty(UserUnitModel.GetAllUnits());
		Assert.Null(GameCore.instance.Main.GetComponentInChildren<GachaExecuteAction>());
	}
}
