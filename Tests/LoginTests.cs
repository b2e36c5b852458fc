/*
 * Drives the login flows through the game's controllers against a local game server that
 * ServerScene starts for each test. LoadUser creates and loads a user, and DownloadController
 * fills the master models. A refused user/data_load answer must open the warning and leave the
 * user unloaded.
 */
using UnityEngine;
using Xunit;

// The login path through the game's own controllers, against the game server's stand-in.
public class LoginTests : ServerScene
{
	[Fact]
	public void CreatingAUserLoadsItsData()
	{
		LoadUser();

		Assert.Equal("standin0001", UserModel.myUser.gameKey);
		Assert.Equal(1, UserModel.myUser.userId);
		Assert.Equal("テスト", UserModel.myUser.name);
		Assert.Equal(1000, UserModel.myUser.gameMoney);
	}

	[Fact]
	public void DownloadThenMasterDataFillTheMasterModels()
	{
		GameValue.SetDataForMaster(new JsonObject("{\"master_unit\":[],\"master_define_list\":[],\"master_level\":[]}"));
		// Cleared so that the Run condition below waits for this download's own master load,
		// instead of passing at once on a value left over from an earlier flow.
		GameValue.allMasterDataLoadEnd = false;
		Run(GameCore.instance.LoadC<DownloadController>().Execute(), () => GameValue.allMasterDataLoadEnd);

		Assert.Equal("剣士", MasterUnitModel.Find(x => x.id == 1).name);
		Assert.Equal(300, MasterDefineModel.GetApChargeTime());
		Assert.Equal(11, MasterLevelModel.Find(x => x.level == 2).ap);
		// MasterData saved the new tables for the next start
		Assert.NotNull(GameValue.LoadDataForMaster("master_unit"));
	}

	[Fact]
	public void AUserDataAnswerWithStatusFalseOpensTheWarningAndLoadsNothing()
	{
		// The user is emptied first, so a userId of 0 afterwards shows that data_load applied
		// nothing, rather than leaving a value from before.
		UserModel.myUser.SetUser(null);
		Serve("user/data_load", "{\"status\":false,\"user\":{\"id\":2}}");
		Run(GameCore.instance.LoadC<UserController>().DataLoad());

		Assert.NotNull(CustomGameObject.FindChild(GameCore.instance.Main, "WindowWarning"));
		Assert.Equal(0, UserModel.myUser.userId);
	}
}
