using UnityEngine;
using Xunit;

// A poker round is lost on no pair or one pair (PokerRole from the server's role_number).
public class CasinoPokerTests
{
	static bool Lost(int roleNumber)
	{
		Engine.Reset();
		CasinoPokerAction poker = new GameObject("CasinoPoker").AddComponent<CasinoPokerAction>();
		UserModel.myUser.pokerModel = new CasinoPokerModel();
		UserModel.myUser.pokerModel.roleNum = new JsonObject("{\"role_number\":" + roleNumber + "}").GetInt("role_number");
		return poker.IslosePoker();
	}

	[Fact]
	public void NoPairAndOnePairLose()
	{
		Assert.True(Lost(CasinoPokerType.NoPare));
		Assert.True(Lost(CasinoPokerType.OnePare));
	}

	[Fact]
	public void TwoPairAndBetterWin()
	{
		Assert.False(Lost(CasinoPokerType.TwoPare));
		Assert.False(Lost(CasinoPokerType.RoyalStraightFlush));
	}
}
