/*
 * Builds the home and mission screens. Both main entry points fade out, rebuild the home screen,
 * start the menu BGM and call UpdateUI one frame later. MainFromTitle also fetches the login bonus
 * and opens login windows. MainFromNonTitle hands off to UserController.Login when
 * GameLogin.isNextDay is set. OrderDataLoad stores user and master data and then starts List,
 * while mission and store review rewards are stored through GameValue.SetDataForUser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeController : CommonController {

	public IEnumerator MainFromTitle() {
		// BGM停止
		SoundManager.Instance.StopBGM ();
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		
		// ホーム画面
		GameObject title = HomeMainAction.Create(GameCore.instance.Main, 1, 0.3f);
		SoundManager.Instance.PlayBGM (GameValue.bgmMenu);
		yield return null;
		title.GetComponent<HomeMainAction>().UpdateUI (true);
		
		// ログインボーナス
		if (UserModel.myUser.isLoginReadSync) {
			GameApi gameApi = new GameApi();
			gameApi.AddParam("scene", "user/read_login_bonus");
			gameApi.AddParam("game_key", GameValue.gameKey);
			yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

            // エラーチェックとメンテナンスチェック
            JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
            if (context == null) {
				if (!GameApi.isMaintenance) {
					WarningAction.CreateSingle ("通信エラー", "ログインボーナスの受け取りに失敗しました", "閉じる", 10000);
				}
				yield break;
            }

            GameValue.SetDataForUser(context);
			yield return null;
			
			// now_login is serialized back to a JSON string so a JsonObject can be built from it.
			// Its present_type, present_id and present_value become GameLogin.reward.
			JsonObject now_login = new JsonObject(MiniJSON.Json.Serialize(context.GetObject("now_login")));
			GameLogin.reward = GameRewardModel.GetReward(now_login.GetInt("present_type"), now_login.GetInt("present_id"), now_login.GetInt("present_value"));
			// ログインボーナスウィンドウ生成
		}
		yield return null;
		// These windows depend on GameLogin flags rather than on the request above, so they can
		// appear even when that request was skipped.
		if (GameLogin.isLoginBonus) {
			LoginBonusWindowAction.Create (300, GameLogin.bonusRewards);
		}
		
		// ログインお知らせウィンドウ
		if (GameLogin.isLoginInfo) {
			LoginInfoWindowAction.Create (GameCore.instance.Main, 200);
		}
		
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}
	
	public IEnumerator MainFromNonTitle() {
		GameCore.instance.ActiveClick (false);

		// On a new day the whole screen build is skipped, and control passes to
		// UserController.Login without clicks being re-enabled here.
		if (GameLogin.isNextDay) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController>().Login ());
			yield break;
		}

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		
		// ホーム画面
		GameObject title = HomeMainAction.Create(GameCore.instance.Main, 1, 0.3f);
		SoundManager.Instance.PlayBGM (GameValue.bgmMenu);
		yield return null;
		title.GetComponent<HomeMainAction>().UpdateUI (true);
		
		yield return null;
		if (GameWorld.isFirstClear) {
			ReleaseWorldWindowAction.Create(GameCore.instance.Main, 450);
		}

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator OrderDataLoad(int type = 0) {
		GameCore.instance.ActiveClick (false);
		
		// 一覧情報の取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mission/data_load");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

		// GameRetry.type is set before the check, so it already holds this call's type when
		// CheckErrorStatusAndMaintenance receives the HomeOrderDataLoad retry status. A failure
		// returns with no warning from this method.
		GameRetry.type = type;
		JsonObject context = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.HomeOrderDataLoad, 0);
		if (context == null) {
			yield break;
		}
		
		yield return null;

		// データ更新
		GameValue.SetDataForUser(context);
		yield return null;
		GameValue.SetDataForMaster(context);
		yield return null;
		// User data is stored first, then master data, each followed by a one-frame wait. Only
		// then does List build the screen with the same type.
		GameCore.instance.StartCoroutine (List (type));
	}

	public IEnumerator List(int type = 0) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		
		// 一覧画面
		OrderListAction.Create(GameCore.instance.Main, 1, type);
		SoundManager.Instance.PlayBGM (GameValue.bgmMenu);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}
	
	// 依頼の報酬受取
	public IEnumerator MissionRecieveReward(UserMissionModel mission, int type = 0) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mission/receive_reward");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("user_mission_id", mission.id);
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "報酬の受け取りに失敗しました", "閉じる", 10000);
			}
			yield break;
        }
		yield return null;

		// データ更新
		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(context));
		GameValue.SetDataForUser(context);
		yield return null;
		GameValue.SetDataForMaster(context);

		// Invoking a null delegate throws, so callbackMissionRecieve must be assigned before a
		// reward is received. It runs only after both stores finish.
		MasterMissionModel.callbackMissionRecieve.Invoke();

		GameCore.instance.ActiveClick (true);
	}
	
	// 依頼詳細ウィンドウ表示
	public IEnumerator MissionClear(MasterMissionModel masterMission) {
		GameCore.instance.ActiveClick (false);
		OrderDetailWindowAction.Create(GameCore.instance.Main, 7000, masterMission);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}
	
	/// <summary>
	/// With type 1 the store review page opens first, even if the reward was already taken. The
	/// reward check then returns before clicks are disabled, so an already received reward sends no
	/// request. Any other type skips the link and goes straight to the request.
	/// </summary>
	public IEnumerator StoreReviewReward(int type = 1) {
		if (type == 1) {
			GameView.OpenLink(MasterDefineModel.GetStoreReviewURL());
		}
		if (UserFlagModel.IsGetStoreReviewReward()) {
			yield break;
		}
		
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "game/get_store_review_reward");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("type", type);
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));
		
        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
        // Errors (input is already unlocked) show a warning unless the server is in maintenance.
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "報酬の受け取りに失敗しました", "閉じる", 10000);
			}
			yield break;
        }

        GameValue.SetDataForUser(context);
		yield return null;
		
		GameCore.instance.ActiveClick (true);
	}
}
