using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utage;
using Xunit;

// A story through the game's GameStoryManager and AdvManager: the tutorial starts it, the story scene's objects
// (built here, as the "GameStory" scene holds them) play it, and its end hands the game back.
public class GameStoryTests : ServerScene
{
	readonly List<string> log = new List<string>();

	public GameStoryTests()
	{
		Application.logMessageReceived += Collect;
	}

	public override void Dispose()
	{
		Application.logMessageReceived -= Collect;
		GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"tutorial\":0}}"));
		base.Dispose();
	}

	void Collect(string text, string stack, LogType type)
	{
		log.Add(text);
	}

	[Fact]
	public void AdvManagerPlaysTheTutorialStoryAndItsEndMovesTheTutorialOn()
	{
		string root = Path.Combine(Application.temporaryCachePath, "adv") + "/";
		Directory.CreateDirectory(root + "scenario/1");
		File.WriteAllText(root + "scenario/1/Boot.tsv", "Command\tArg1\tText\n*1\n\t\t勇者は旅立った\n*2\n\t\t魔王が現れた\n");
		GameValue.SetDataForMaster(new JsonObject("{\"master_define_list\":[{\"key\":\"DL_ADV_ROOT_URL\",\"value\":\"" + root + "\"},{\"key\":\"ADV_SCENARIO_PATH\",\"value\":\"scenario/\"}]}"));
		GameValue.SetDataForUser(new JsonObject("{\"user_status\":{\"name\":\"アレン\",\"tutorial\":2}}"));
		UserModel.myUser.optionSeOff = 1;
		Serve("tutorial/next", "{\"status\":true,\"user_status\":{\"name\":\"アレン\",\"tutorial\":3}}");
		Run(GameCore.instance.LoadC<TutorialController>().TutorialPlayStory(), () => GameStoryManager.Instance.scenarioActived);

		GameObject adv = new GameObject("AdvEngine");
		AdvEngine engine = adv.AddComponent<AdvEngine>();
		AdvConfig config = adv.AddComponent<AdvConfig>();
		adv.AddComponent<AdvEngineStarter>();
		GameObject mainGame = new GameObject("MainGame");
		mainGame.transform.SetParent(adv.transform);
		mainGame.AddComponent<UtageUguiMainGame>();
		mainGame.SetActive(false);
		AdvManager manager = new GameObject("AdvManager").AddComponent<AdvManager>();
		Engine.Step();
		manager.JumpScenario();
		Engine.Run(3000, () => UserModel.myUser.tutorialPoint == 3);

		// the player's options reach the story's config; label "1" of the tutorial's scenario played to its end
		Assert.Equal(1f, config.BgmVolume);
		Assert.Equal(0f, config.SeVolume);
		Assert.False(config.IsSkip);
		Assert.True(mainGame.activeSelf);
		Assert.True(engine.IsEndScenario);
		Assert.Contains("[story] 勇者は旅立った", log);
		Assert.DoesNotContain("[story] 魔王が現れた", log);
		// the story scene unloaded: GameStoryManager gave the UI back and its end callback sent tutorial/next
		Assert.Equal(1, SceneManager.sceneCount);
		Assert.False(GameStoryManager.Instance.scenarioActived);
		Assert.True(GameCore.instance.gameObject.activeSelf);
		Assert.NotNull(server.Requests.Find(r => r["scene"] == "tutorial/next"));
		Assert.Equal(3, UserModel.myUser.tutorialPoint);
	}
}
