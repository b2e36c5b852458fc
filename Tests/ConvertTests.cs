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

	[Fact]
	public void TheTitlesTransferButtonOpensTheTransfer()
	{
		// the title's prefab with the labels and buttons its UpdateUI reaches, asleep as an asset is
		GameObject bottom = new GameObject("BottomAnchor");
		bottom.SetActive(false);
		bottom.transform.SetParent(Resources.Load<GameObject>("UI/Title/Title").transform);
		foreach (string name in new[] { "ID", "RightHead", "Button", "Debug", "DebugCashe", "DebugAssetBundle", "DebugTutorial", "DebugLocalNotification" }) {
			new GameObject(name).transform.SetParent(bottom.transform);
		}
		new GameObject("Label").transform.SetParent(CustomGameObject.FindChild(bottom, "RightHead").transform);
		CustomGameObject.FindChild(bottom, "ID").AddComponent<UILabel>();
		CustomGameObject.FindChild(bottom, "RightHead/Label").AddComponent<UILabel>();
		CustomGameObject.FindChild(bottom, "Button").AddComponent<ButtonAction>();
		Run(GameCore.instance.LoadC<MainController>().Title());
		Object.DestroyImmediate(bottom);

		GameObject button = CustomGameObject.FindChild(InMain("Title"), "BottomAnchor/Button");
		button.transform.parent.gameObject.SetActive(true);
		Engine.Step();
		UICamera.Notify(button, "OnClick", null);
		Engine.Run(300, () => InMain("WindowConvertWindow") != null);
		Assert.NotNull(InMain("WindowConvertWindow").GetComponent<ConvertAction>());
	}
}
