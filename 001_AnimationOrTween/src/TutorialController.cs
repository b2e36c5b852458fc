/*
 * Runs the tutorial's steps as coroutines: naming the player, playing two story scenarios,
 * starting the tutorial battle, and advancing or ending the tutorial on the server. Several steps
 * end by handing off to another controller loaded through GameCore.instance.LoadC, started on
 * GameCore rather than awaited. Next is the shared advance step: renaming and both story endings
 * call it, and TutorialBattleStart reads nextSucceeded afterwards to decide whether to begin the
 * tutorial dungeon. Server replies are checked either with CheckErrorStatusAndMaintenance or by
 * hand through api.isError and the reply's status flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialController : CommonController {
	/// <summary>
	/// Set by each Next run to whether the tutorial/next reply passed the checks;
	/// TutorialBattleStart reads it after awaiting Next, since a coroutine cannot return a value.
	/// </summary>
	private bool nextSucceeded;
	public IEnumerator Next() {
		GameCore.instance.ActiveClick(false);
		// The GameManager's tutorial state is reset before the request, so it is reset even when
		// the request fails.
		SingletonMonoBehaviour<GameManager>.Instance.TutorialStateReset();
		
		GameApi api = new GameApi();
		api.AddParam("scene","tutorial/next");
		api.AddParam("game_key",GameValue.gameKey);

		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		// Passes RetryStatus.None and 3500 to the check; on a null reply input is unblocked and
		// nothing further runs.
		JsonObject json = CheckErrorStatusAndMaintenance(api,GameRetry.RetryStatus.None,3500);
		nextSucceeded = json != null;
		if (json == null) {
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		yield return 0;
		
		GameValue.SetDataForUser(json);
		yield return 0;
		
		// Started on GameCore and not awaited, so callers awaiting Next resume without waiting for
		// Route.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UserController>().Route(false));
	}
	public IEnumerator End() {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","tutorial/end");
		api.AddParam("game_key",GameValue.gameKey);

		yield return StartCoroutine(ExecuteAndNowLoad(api));

		// Transport errors go to ThrowError and FatalError, a reply with a false status goes to
		// WarningError, and either way input is unblocked a frame later.
		if (api.isError) {
			ThrowError(api.result);
			FatalError(0,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = StringToJsonObject(api.isError,ref api.result);
		if (!json.GetBool("status")) {
			WarningError(0,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		yield return 0;
		
		// A finished tutorial leads to the home screen through HomeController.MainFromTitle.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromTitle());
	}
	public IEnumerator Name() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		TutorialNameAction.Create(GameCore.instance.Main,1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return 0;
		// One frame passes after creating the page before TutorialNameAction.instance is used; its
		// Window is then hidden and the tutorial guide opened.
		TutorialNameAction.instance.Window.SetActive(false);
		SingletonMonoBehaviour<GameManager>.Instance.CreateTutorialGuide(false);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
	public IEnumerator NameConfirm() {
		GameCore.instance.ActiveClick(false);
		
		TutorialNameConfirmAction.Create(100);
		
		yield return 0;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator ExecuteRename() {
		GameCore.instance.ActiveClick(false);
		
		GameApi api = new GameApi();
		api.AddParam("scene","user/rename");
		api.AddParam("game_key",GameValue.gameKey);
		// The entered name comes from GameValue.tempString and is URL-escaped before sending.
		api.AddParam("name",WWW.EscapeURL(GameValue.tempString));

		yield return StartCoroutine(ExecuteAndNowLoad(api));

		if (api.isError) {
			ThrowError(api.result);
			FatalError(0,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		JsonObject json = StringToJsonObject(api.isError,ref api.result);
		if (!json.GetBool("status")) {
			WarningError(0,api);
			yield return 0;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		GameValue.SetDataForUser(json);
		yield return 0;
		
		// A successful rename advances the tutorial through Next.
		StartCoroutine(Next());
	}
	public IEnumerator TutorialPlayStory() {
		string scenarioURL = MasterDefineModel.GetTutorialScenarioURL();
		string scenarioLabel = MasterDefineModel.GetTutorialScenarioLabel();

		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		
		// The end callback is registered before PlayStory; the screen stays faded out while the
		// story runs, and input is unblocked for it.
		SingletonMonoBehaviour<GameStoryManager>.Instance.SetStoryEndCallBack(TutorialStoryEndCallBack);
		SingletonMonoBehaviour<GameStoryManager>.Instance.PlayStory(scenarioURL,scenarioLabel,MasterDefineModel.GetADVResorceURL());
		
		GameCore.instance.ActiveClick(true);
		yield return 0;
	}

	/// <summary>
	/// Story-end callback shared by both scenarios; being void, it starts the end process on
	/// GameCore instead of yielding.
	/// </summary>
	public void TutorialStoryEndCallBack() {
		GameCore.instance.StartCoroutine(TutorialStoryEndProcess());
	}
	
	public IEnumerator TutorialStoryEndProcess() {
		
		SoundManager.Instance.StopBGM();
		GameCore.instance.ActiveClick(false);
		// Fades back in, then advances the tutorial with Next.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		yield return StartCoroutine(Next());
	}

	/// <summary>
	/// Same as TutorialPlayStory with the second scenario's URL and label, ending through the same
	/// callback and so also advancing with Next.
	/// </summary>
	public IEnumerator TutorialPlayStory2() {
		string scenarioURL = MasterDefineModel.GetTutorialScenarioURL2();
		string scenarioLabel = MasterDefineModel.GetTutorialScenarioLabel2();
		
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		
		SingletonMonoBehaviour<GameStoryManager>.Instance.SetStoryEndCallBack(TutorialStoryEndCallBack);
		SingletonMonoBehaviour<GameStoryManager>.Instance.PlayStory(scenarioURL,scenarioLabel,MasterDefineModel.GetADVResorceURL());
		
		GameCore.instance.ActiveClick(true);
		yield return 0;
	}

	public IEnumerator TutorialBattleStart() {
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;

		// A quest in progress resumes in BattleController and a dungeon in progress opens the
		// lobby; only otherwise are the tutorial dungeon and current party selected and the
		// tutorial advanced.
		if (UserModel.myUser.isQuest) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
		} else if (UserModel.myUser.isDungeon) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
		} else {
			GameValue.selectDungeon = MasterDefineModel.GetTutorialDungeonId();
			GameValue.selectParty = UserModel.myUser.selectParty;

			yield return StartCoroutine(Next());
			// TutorialBattleStartNext runs only if Next succeeded; every branch then fades in and
			// unblocks input.
			if (nextSucceeded) {
				yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().TutorialBattleStartNext());
			}
		}
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator TutorialBattleStartNext() {
		GameCore.instance.ActiveClick(false);
		
		BaseGameBattle.BattleDataRefresh();
		// With selectHelper at -1, user_unit_temp_id is sent as -1 and GetHelpers is never
		// indexed.
		GameValue.selectHelper = -1;
		
		GameApi api = new GameApi();
		api.AddParam("scene","dungeon/begin");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("master_dungeon_id",GameValue.selectDungeon);
		api.AddParam("user_unit_temp_id",GameValue. selectHelper < 0 ? -1 : GameUnitModel.GetHelpers()[GameValue.selectHelper].id);
		api.AddParam("party_number",GameValue.selectParty);
		api.AddParam("use_ap_stone_flag",0);

		yield return StartCoroutine(ExecuteAndNowLoad(api));

		JsonObject json = CheckErrorStatusAndMaintenance(api,GameRetry.RetryStatus.None,10000);
		if (json == null) {
			yield break;
		}
		yield return 0;
		
		GameValue.SetDataForUser(json);
		BaseGameBattle.InitDungeonBegin();

		int point = UserModel.myUser.tutorialPoint;
		int id = MasterDefineModel.GetTutorialQuestId1();
		// The quest is found by the first tutorial quest id and handed to
		// BattleController.Execute.
		MasterQuestModel masterQuest = MasterQuestModel.Find(x => x.id == id);
		
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Execute(masterQuest));
		yield return 0;
		
		// Keeps this coroutine alive while the now-loading overlay is up, so TutorialBattleStart's
		// FadeEnd waits for it.
		while (GameCore.instance.IsActiveNowLoad()) {
			yield return 0;
		}
	}
	
	public IEnumerator MainFromTutorial() {
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		GameCore.instance.Refresh(false);
		yield return 0;
		GameObject title = HomeMainAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return 0;
		// UpdateUI(true) is called one frame after the home page is created, then the tutorial
		// guide is added.
		title.GetComponent<HomeMainAction>().UpdateUI(true);
		yield return 0;
		SingletonMonoBehaviour<GameManager>.Instance.CreateTutorialGuide(false);
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}
}
