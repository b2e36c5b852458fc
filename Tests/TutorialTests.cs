using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tutorial's steps through TutorialController, as its screens start them, against the server stand-in.
public class TutorialTests : ServerScene
{
	public TutorialTests()
	{
		LoadUser();
		// the login's own flow goes on after the user is made: let it end, then clear its screens
		Engine.Run(3000);
		CustomGameObject.AllClearChild(GameCore.instance.Main);
		Engine.Step();
	}

	// the models are static: later tests get a user out of the tutorial
	public override void Dispose()
	{
		SetTutorial(0);
		base.Dispose();
	}

	static void SetTutorial(int point)
	{
		// no quest or dungeon under way (the models are static: earlier tests may have left one)
		GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"name\":\"テスト\",\"tutorial\":" + point + "},\"user_quest_action\":{},\"user_dungeon_action\":{}}"));
	}

	[Fact]
	public void ConfirmedNameIsSentThenTheNextStepPlaysTheFirstStory()
	{
		SetTutorial(1);
		GameValue.tempString = "勇者 アレン";
		Run(GameCore.instance.LoadC<TutorialController>().ExecuteRename(), () => GameStoryManager.Instance.scenarioActived);

		Assert.Equal(WWW.EscapeURL("勇者 アレン"), Sent("user/rename")["name"]);
		Assert.Equal("standin0001", Sent("tutorial/next")["game_key"]);
		// tutorial/next answered step 2: Route starts the first story, with the game's UI put away
		Assert.Equal(2, UserModel.myUser.tutorialPoint);
		Assert.Equal(MasterDefineModel.GetTutorialScenarioURL(), GameStoryManager.Instance.scenarioURL);
		Assert.Equal("1", GameStoryManager.Instance.scenarioLabel);
		Assert.Equal(2, SceneManager.sceneCount);
		Assert.False(GameCore.instance.gameObject.activeSelf);
	}

	[Fact]
	public void AFailedNextKeepsTheStepButClearsTheLocalState()
	{
		Serve("tutorial/next", "{\"status\":false}");
		SetTutorial(6);
		SingletonMonoBehaviour<GameManager>.Instance.TutorialStateNext();
		Run(GameCore.instance.LoadC<TutorialController>().Next());

		Assert.NotNull(Sent("tutorial/next"));
		Assert.Equal(6, UserModel.myUser.tutorialPoint);
		Assert.Equal(0, SingletonMonoBehaviour<GameManager>.Instance.tutorialState);
		Assert.NotNull(CustomGameObject.FindChild(GameCore.instance.Main, "WindowWarning"));
	}

	[Fact]
	public void AFailedBattleStepBeginsNoTutorialDungeon()
	{
		Serve("tutorial/next", "{\"status\":false}");
		SetTutorial(3);
		Run(GameCore.instance.LoadC<TutorialController>().TutorialBattleStart());

		Assert.NotNull(Sent("tutorial/next"));
		Assert.Null(Sent("dungeon/begin"));
	}

	[Fact]
	public void TheBattleStepAdvancesOnTheServerBeforeTheTutorialDungeonBegins()
	{
		Serve("tutorial/next", "{\"status\":true,\"user_status\":{\"name\":\"テスト\",\"tutorial\":4}}");
		GameValue.SetDataForMaster(new JsonObject("{\"master_dungeon\":[{\"id\":100101,\"master_world_id\":1001}]}"));
		SetTutorial(3);
		Run(GameCore.instance.LoadC<TutorialController>().TutorialBattleStart());

		int next = server.Requests.FindIndex(r => r["scene"] == "tutorial/next");
		int begin = server.Requests.FindIndex(r => r["scene"] == "dungeon/begin");
		Assert.InRange(next, 0, begin - 1);
		Dictionary<string, string> form = server.Requests[begin];
		Assert.Equal(MasterDefineModel.GetTutorialDungeonId().ToString(), form["master_dungeon_id"]);
		Assert.Equal("-1", form["user_unit_temp_id"]);
		Assert.Equal(UserModel.myUser.selectParty.ToString(), form["party_number"]);
		Assert.Equal("0", form["use_ap_stone_flag"]);
	}

	[Fact]
	public void EndLeavesTheTutorialForHome()
	{
		SetTutorial(12);
		Run(GameCore.instance.LoadC<TutorialController>().End(), () => CustomGameObject.FindChild(GameCore.instance.Main, "Main_New") != null);

		Assert.NotNull(Sent("tutorial/end"));
		Assert.False(UserModel.myUser.isTutorial);
		// HomeController.MainFromTitle built the home screen
		Assert.NotNull(CustomGameObject.FindChild(GameCore.instance.Main, "Main_New").GetComponent<HomeMainAction>());
	}
}
