using UnityEngine;
using Xunit;

// Account transfer (ConvertController): this account's password, and moving to another account.
public class ConvertTests : UserScene
{
	[Fact]
	public void ThePasswordIsShownAndRenewed()
	{
		Run(GameCore.instance.LoadC<ConvertController>().Info());
		Assert.Equal("abcd1234", GameConvert.convertPassword);
		Assert.NotNull(InMain("WindowConvertWindow").GetComponent<ConvertInfoAction>());

		Run(GameCore.instance.LoadC<ConvertController>().UpdatePassword());
		Assert.NotNull(Sent("convert/update_password"));
		Assert.Equal("efgh5678", GameConvert.convertPassword);
	}

	[Fact]
	public void TransferringSendsTheIdAndPasswordEncrypted()
	{
		Run(GameCore.instance.LoadC<ConvertController>().Execute("100000002", "pass word"));

		var form = Sent("convert/game_convert");
		Assert.Equal("100000002", CustomString.DecryptString(WWW.UnEscapeURL(form["game_id"])));
		Assert.Equal("pass word", CustomString.DecryptString(WWW.UnEscapeURL(form["password"])));
		// the answer was decrypted and read; the result window needs its prefab, so the new
		// game_key, set after it, is not reached here
		Assert.False(GameApi.isResultError);
		Assert.NotNull(InMain("WindowWarning"));
	}
}
