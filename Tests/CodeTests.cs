/*
 * Sends campaign codes through CodeController.Execute and checks the free coins and the warning
 * window.
 */
using UnityEngine;
using Xunit;

// Campaign codes (CodeController.Execute).
public class CodeTests : UserScene
{
	[Fact]
	public void AValidCodeGivesItsReward()
	{
		Run(GameCore.instance.LoadC<CodeController>().Execute("ABC 1&2"));

		// The code is URL-escaped in the form, so unescaping must give back the space and
		// ampersand.
		Assert.Equal("ABC 1&2", WWW.UnEscapeURL(Sent("campaign/recieve_code")["code"]));
		Assert.Equal(15, UserModel.myUser.gameFreeCoin);
		Assert.NotNull(InMain("WindowWarning"));
	}

	[Fact]
	public void AnAlreadyUsedCodeGivesNothing()
	{
		Serve("campaign/recieve_code", "{\"status\":true,\"check_code\":true,\"already\":true,\"recieved\":true,\"user_status\":{\"free_stone\":99}}");
		Run(GameCore.instance.LoadC<CodeController>().Execute("ABC"));

		// With already set, the answer's 99 free stones are not applied and the count stays at 5.
		Assert.Equal(5, UserModel.myUser.gameFreeCoin);
		Assert.NotNull(InMain("WindowWarning"));
	}
}
