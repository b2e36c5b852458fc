/*
 * Runs PointController's charge and extension flows against the server, checking the posted form
 * and UserModel.myUser. An emptied AP gauge is refilled, full AP is refused without a request, and
 * BP is filled. One item slot is added, and a refused unit extension opens a warning that leads
 * back to the title.
 */
using Xunit;

// The points screen's flows (PointController): AP and BP charge, slot extensions.
public class PointTests : UserScene
{
	[Fact]
	public void ChargingApFillsIt()
	{
		// the player has spent all AP just now
		GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"level\":1,\"now_ap\":0,\"last_ap_heal\":\"2020/01/01 12:00:00\"}}"));
		Assert.False(UserModel.myUser.isMaxAp);
		Run(GameCore.instance.LoadC<PointController>().ExecuteApCharge());

		Assert.Equal("standin0001", Sent("user/ap_charge")["game_key"]);
		Assert.Equal(10, UserModel.myUser.nowAp);
	}

	[Fact]
	public void FullApIsNotCharged()
	{
		// With the user's AP as loaded, no charge request goes out and a warning opens instead.
		Run(GameCore.instance.LoadC<PointController>().ExecuteApCharge());

		Assert.Null(Sent("user/ap_charge"));
		Assert.NotNull(InMain("WindowWarning"));
	}

	[Fact]
	public void ChargingBpFillsIt()
	{
		Run(GameCore.instance.LoadC<PointController>().ExecuteBpCharge());

		Assert.NotNull(Sent("user/bp_charge"));
		Assert.True(UserModel.myUser.isMaxBp);
		Assert.Equal(5, UserModel.myUser.arenaNowBp);
	}

	[Fact]
	public void ExtendingTheItemSlotsAddsOne()
	{
		// Argument 2 posts extend/execute_item; the refused-extension test below shows argument 1
		// posting extend/execute_unit.
		Run(GameCore.instance.LoadC<PointController>().ExecuteExtend(2));

		Assert.NotNull(Sent("extend/execute_item"));
		Assert.Equal(1, UserModel.myUser.nowExtendItemCount);
		Assert.Equal(0, UserModel.myUser.nowExtendUnitCount);
	}

	[Fact]
	public void ARefusedExtensionSendsBackToTheTitle()
	{
		// From here on, the server answers execute_unit with status false, so the unit extension
		// count stays at 0.
		Serve("extend/execute_unit", "{\"status\":false}");
		Run(GameCore.instance.LoadC<PointController>().ExecuteExtend(1));

		Assert.NotNull(InMain("WindowWarning").GetComponent<WarningBackTitleAction>());
		Assert.Equal(0, UserModel.myUser.nowExtendUnitCount);
	}
}
