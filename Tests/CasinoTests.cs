using System.Linq;
using UnityEngine;
using Xunit;

// The casino's jobs (CasinoController): poker deal, hold and result, double-up, a round left
// unfinished, medal and chip trade.
public class CasinoTests : ShopScene
{
	CasinoPokerAction Deal()
	{
		Run(GameCore.instance.LoadC<CasinoController>().CasinoPoker());
		CasinoPokerAction poker = Shown<CasinoPokerAction>();
		Run(GameCore.instance.LoadC<CasinoController>().CasinoPokerStart(10, poker));
		return poker;
	}

	static void LeftAtStep(int step)
	{
		// A type 1 round with bet 20 at the given step is applied as user data, so the casino
		// finds a round in progress.
		GameValue.SetDataForUser(new JsonObject("{\"user_casino_action\":{\"type\":1,\"step\":" + step + ",\"bet\":20}}"));
	}

	[Fact]
	public void DealingSendsTheBetAndKeepsTheHand()
	{
		Deal();

		Assert.Null(Sent("poker/end"));
		Assert.Equal("10", Sent("poker/begin")["bet"]);
		// 90 chips remain after the bet of 10.
		Assert.Equal(90, UserModel.myUser.casinoChip);
		Assert.Equal(new[] { 1, 14, 27, 40, 52 }, UserModel.myUser.pokerModel.CardList);
		Assert.Equal(1, UserModel.myUser.casinoStep);
	}

	[Fact]
	public void TheResultSendsTheHeldCardsThenAsksTheRole()
	{
		CasinoPokerAction poker = Deal();
		// One flag per card position, true for the cards to change; the form sends them as 1 and
		// 0.
		UserModel.myUser.pokerModel.ChangeCardList = new[] { false, true, true, false, true };
		Run(GameCore.instance.LoadC<CasinoController>().CasinoPokerResult(poker));

		var form = Sent("poker/change_card");
		Assert.Equal("0,1,1,0,1", string.Join(",", Enumerable.Range(0, 5).Select(i => form["change_card_" + i])));
		Assert.NotNull(Sent("poker/check_role"));
		Assert.Equal(new[] { 1, 2, 27, 28, 40 }, UserModel.myUser.pokerModel.CardList);
		Assert.Equal(CasinoPokerType.TwoPare, UserModel.myUser.pokerModel.roleNum);
		Assert.Equal(20, UserModel.myUser.casinoBet);
	}

	[Fact]
	public void DoubleUpHighOnAHigherCardDoublesTheBet()
	{
		LeftAtStep(3);
		// From step 3 the job goes straight to double-up, with 21 as the first card.
		Run(GameCore.instance.LoadC<CasinoController>().CasinoPokerToDoubleUp());
		CasinoHiLowModel hiLow = UserModel.myUser.hiLowModel;
		Assert.Equal(21, hiLow.CardList[0]);
		Run(GameCore.instance.LoadC<CasinoController>().CasinoDoubleupHi(Shown<CasinoHiLowAction>()));

		// is_up 1 is the high choice; the next card 45 is above 21, a win that doubles the bet
		// from 20 to 40 and keeps 20 as PrevBet.
		Assert.Equal("1", Sent("poker/double_up_next")["is_up"]);
		Assert.Equal(45, hiLow.CardList[1]);
		Assert.Equal(1, hiLow.DoubleUpcount);
		Assert.Equal(20, hiLow.PrevBet);
		Assert.Equal(40, UserModel.myUser.casinoBet);
		Assert.True(hiLow.IsWin);
	}

	[Fact]
	public void EnteringTheCasinoSettlesARoundLeftAfterItsHand()
	{
		LeftAtStep(3);
		// The round left at step 3 is ended on entry: poker/end is sent, chips become 110 and the
		// casino type returns to 0.
		Run(GameCore.instance.LoadC<CasinoController>().CasinoTop());

		Assert.NotNull(Sent("poker/end"));
		Assert.Equal(110, UserModel.myUser.casinoChip);
		Assert.Equal(0, UserModel.myUser.casinoType);
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void EnteringTheCasinoOffersToResumeARoundLeftAtTheExchange()
	{
		// At step 1 nothing is ended; the step stays and a warning offers to resume.
		LeftAtStep(1);
		Run(GameCore.instance.LoadC<CasinoController>().CasinoTop());

		Assert.Null(Sent("poker/end"));
		Assert.Equal(1, UserModel.myUser.casinoStep);
		Assert.NotNull(Shown<WarningAction>());
	}

	[Fact]
	public void ResumingAtTheExchangeFetchesTheHandAgain()
	{
		LeftAtStep(1);
		// Resuming fetches the hand with poker/get_status and sends no new bet.
		GameCore.instance.LoadC<CasinoController>().AcionCasinoPokerStart();
		Engine.Run(3000, () => Sent("poker/get_status") != null && !GameApi.isExecute);
		// After the request finishes, 10 more steps let its answer be applied.
		Engine.Run(10, () => false);

		Assert.Null(Sent("poker/begin"));
		Assert.NotNull(Sent("poker/get_status"));
		Assert.Equal(new[] { 3, 7, 11, 30, 41 }, UserModel.myUser.pokerModel.CardList);
		Assert.Equal(80, UserModel.myUser.casinoChip);
	}

	[Fact]
	public void TheMedalTradeListsOnlyTheCasinoTradeGoods()
	{
		Run(GameCore.instance.LoadC<CasinoController>().CasinoMedalTrade());

		Assert.NotNull(Sent("coin_shop/data_load"));
		// Only shop 2 of the loaded lineup is a casino trade good.
		Assert.Equal(new[] { 2 }, Shown<CasinoMedalTradeAction>().shops.Select(x => x.id));
	}

	[Fact]
	public void AChipShopThatFailsToLoadOffersToRetryIt()
	{
		server.Stop();
		Run(GameCore.instance.LoadC<CasinoController>().CasinoChipTrade());

		Assert.NotNull(Shown<RetryWindowAction>());
		Assert.Equal(GameRetry.RetryStatus.CasinoDataLoad, GameRetry.retryStatus);
		Assert.Equal(2, GameRetry.type);
		Assert.Null(Shown<CasinoShopWindowAction>());
	}
}
