/*
 * Checks which window the user/data_load answer puts in place of the game/download request. An
 * optional update (status 2) is shown ahead of maintenance, and declining it drops versionStatus
 * to 1 so the download goes out. With status 1 and maintenance set, the maintenance notice shows
 * instead. Dispose resets the static login flags, which outlive each test.
 */
using UnityEngine;
using Xunit;

// user/data_load's app-version and maintenance answers (UserController.DataLoad): a window instead of the download.
public class AppVersionTests : ServerScene
{
	/// <summary>
	/// The shared start of the answer is left open after user_status so each test appends its own
	/// version and maintenance fields and the closing brace.
	/// </summary>
	const string Load = "{\"status\":true,\"user\":{\"id\":1},\"user_status\":{\"name\":\"テスト\",\"tutorial\":0},";

	public override void Dispose()
	{
		// These are reset before the base teardown so the next test logs in with no maintenance
		// and a normal version.
		GameLogin.isMaintenace = false;
		GameLogin.versionStatus = (int)VersionStatus.NORMAL;
		base.Dispose();
	}

	T Window<T>() where T : Component
	{
		// Both windows sit under the same WindowWarning object, so the component type tells which
		// one opened; null means no window at all.
		GameObject window = CustomGameObject.FindChild(GameCore.instance.Main, "WindowWarning");
		return window == null ? null : window.GetComponent<T>();
	}

	[Fact]
	public void AnOptionalUpdateOutranksMaintenanceAndDecliningItStartsTheDownload()
	{
		Serve("user/data_load", Load + "\"now_app_status_for_android\":2,\"gp_url\":\"market://details\",\"maintenance\":true}");
		LoadUser();
		Engine.Run(30);

		Assert.Equal(2, GameLogin.versionStatus);
		Assert.Equal("market://details", GameLogin.updateUrl);
		Assert.Null(Window<MaintenanceWindowAction>());
		Assert.Null(Sent("game/download"));

		// "更新しない": an optional update lets the player go on to the download
		Window<AppVersionWindowAction>().ActionNG();
		// Steps up to 3000 times, stopping as soon as the download request appears.
		Engine.Run(3000, () => Sent("game/download") != null);
		Assert.Equal(1, GameLogin.versionStatus);
		Assert.NotNull(Sent("game/download"));
	}

	[Fact]
	public void MaintenanceShowsItsNoticeInsteadOfTheDownload()
	{
		Serve("user/data_load", Load + "\"now_app_status_for_android\":1,\"maintenance\":true,\"maintenance_title\":\"臨時メンテナンス\"}");
		LoadUser();
		Engine.Run(30);

		Assert.Equal("臨時メンテナンス", GameLogin.maintenanceTitle);
		Assert.NotNull(Window<MaintenanceWindowAction>());
		Assert.Null(Sent("game/download"));
	}
}
