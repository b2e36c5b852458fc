using System;
using System.IO;
using UnityEngine;
using Xunit;

// The login path through the game's own controllers, on the start's scene, against the game
// server's stand-in started here.
public class LoginTests : IDisposable
{
	readonly GameServer server = new GameServer();

	public LoginTests()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		if (Directory.Exists(GameDefine.DataPath)) Directory.Delete(GameDefine.DataPath, true);
		GameApi.url = server.Start(8766);
		Scene.Build();
		// GameCore.Start: Init, then MainController.Confirm opens the title
		Engine.Step();
	}

	public void Dispose()
	{
		Engine.Reset();
		server.Stop();
	}

	[Fact]
	public void CreatingAUserLoadsItsData()
	{
		UserModel.myUser.SetUser(null);
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Create());
		Engine.Run(3000, () => UserModel.myUser.userId == 1);

		Assert.Equal("standin0001", UserModel.myUser.gameKey);
		Assert.Equal(1, UserModel.myUser.userId);
		Assert.Equal("テスト", UserModel.myUser.name);
		Assert.Equal(1000, UserModel.myUser.gameMoney);
	}

	[Fact]
	public void DownloadThenMasterDataFillTheMasterModels()
	{
		GameValue.SetDataForMaster(new JsonObject("{\"master_unit\":[],\"master_define_list\":[],\"master_level\":[]}"));
		GameValue.allMasterDataLoadEnd = false;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DownloadController>().Execute());
		Engine.Run(3000, () => GameValue.allMasterDataLoadEnd);

		Assert.True(GameValue.allMasterDataLoadEnd);
		Assert.Equal("剣士", MasterUnitModel.Find(x => x.id == 1).name);
		Assert.Equal(300, MasterDefineModel.GetApChargeTime());
		Assert.Equal(11, MasterLevelModel.Find(x => x.level == 2).ap);
		// MasterData saved the new tables for the next start
		Assert.NotNull(GameValue.LoadDataForMaster("master_unit"));
	}

	[Fact]
	public void AnAnswerWithStatusFalseOpensTheBackToTitleWarning()
	{
		// the stand-in has no user/check_total_login, so it answers {"status":false}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Login());
		Engine.Run(3000);

		Assert.NotNull(CustomGameObject.FindChild(GameCore.instance.Main, "WindowWarning"));
	}
}
