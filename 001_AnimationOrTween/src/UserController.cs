/*
 * Handles account startup and profile actions as coroutines that call the game API. Create
 * registers a new user, stores the returned game key and hands over to DataLoad. DataLoad fetches
 * the user, applies it through GameValue and GameLogin, then opens an app-update or maintenance
 * window or moves on to the download check. Login stores login bonus values and runs Route, which
 * picks the next screen from maintenance state, tutorial progress or an unfinished battle, quest,
 * dungeon or coop session. The remaining coroutines open the status and rename windows, send a
 * rename, and report that a battle has ended.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;

// ユーザーによって管理されているコントローラ
public class UserController : CommonController
{
	//ユーザー作成
	public IEnumerator Create()
	{
		// When GameValue.isCreateUser is already set, the coroutine returns before any request is
		// sent.
		if (GameValue.isCreateUser)
			yield break;

		GameCore.instance.ActiveClick(false);
        UserModel.myUser.selectParty = 1;

		GameApi api = new GameApi ();
		api.AddParam ("scene", "user/create");
		yield return StartCoroutine (ExecuteAndNowLoad (api));
		// A null result ends the coroutine here, and this method shows no dialog of its own.
		JsonObject result = CheckErrorStatusAndMaintenance (api, GameRetry.RetryStatus.None, GameValue.Layer.warning);
		if (result == null)
			yield break;

		JsonObject w_user = new JsonObject (result.GetObject ("user"));
		UserModel.myUser.gameKey = w_user.GetString ("game_key");  	//GAMEKEY設定

		//作成完了
		GamePlugin.SendRegist ();
		yield return null;

		//ユーザー画面へ
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UserController> ().DataLoad ());
	}

    //ユーザーの情報確認
	public IEnumerator DataLoad()
	{
        GameCore.instance.ActiveClick (false);

		GameApi api = new GameApi ();
		api.AddParam ("scene", "user/data_load");
		api.AddParam ("game_key", GameValue.gameKey);
		yield return StartCoroutine (ExecuteAndNowLoad (api));

        //ユーザーデータがないときの処理
		if (api.isError) {
			ThrowError (api.result);
			FatalError (GameValue.Layer.warning, api);
            yield return null;
			GameCore.instance.ActiveClick (true);
			yield break;
		}
		// api.result is passed by ref, so the conversion may rewrite the stored response text.
		JsonObject result = StringToJsonObject (api.isError,ref api.result);

        //ユーザーステータス確認
		if (!result.GetBool ("status")) {
			// A response that parses but carries status false goes to WarningError instead of
			// FatalError, and input is re-enabled.
			WarningError (GameValue.Layer.warning, api);
			yield return null;
			GameCore.instance.ActiveClick (true);
			yield break;
		}
        // ユーザー登録
		GameValue.SetDataForUser (result);
        //確認完了
        yield return null;
		//ログイン情報設定
		GameLogin.SettingInfo (result);
        //アップデートかメンテならアプリケーションへ
		if (GameLogin.versionStatus != 1 && GameLogin.versionStatus != 3) {
			// Only versionStatus 1 and 3 let startup continue, so a value of 2 opens the
			// app-version window and stops here. Maintenance is checked only after the version
			// passes, and the download check runs only when neither case applies.
			AppVersionWindowAction.Create (GameCore.instance.Main, GameValue.Layer.app_check);
			yield return null;

			GameCore.instance.ActiveClick  (true);
		} else if (GameLogin.isMaintenace) {
			MaintenanceWindowAction.Create (GameCore.instance.Main, GameValue.Layer.maintenance_check);
			yield return null;

			GameCore.instance.ActiveClick  (true);
		} else {
			//ダウンロードチェックの処理へ
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DownloadController> ().Execute ());
		}
	}
    //ログイン時の処理
	public IEnumerator Login()
	{
		GameCore.instance.ActiveClick (false);
  
		GameApi api = new GameApi ();
		api.AddParam ("scene", "user/check_total_login");
		api.AddParam ("game_key", GameValue.gameKey);
		yield return StartCoroutine (ExecuteAndNowLoad (api));
		JsonObject result = CheckErrorStatusAndMaintenance (api, GameRetry.RetryStatus.None, GameValue.Layer.warning);
		if (result == null)
			yield break;
		//ログイン情報等の格納
		GameLogin.addFrindPoint = result.GetInt ("helper_friend_point");
		GameLogin.friendCount = result.GetInt ("helper_count");
		// The last-login time comes from XDate.NowDate, formatted to text and parsed back into a
		// DateTime.
		GameLogin.lastLoginDate = DateTime.Parse(XDate.NowDate.ToString());
		GameLogin.rankPoint = result.GetInt ("minus_rank_point");
		GameLogin.rewardRank = result.GetInt ("regular_reward_rank");

		// ログイン情報設定
		GameLogin.SettingInfo (result);
		// プレイヤー情報設定
		GameValue.SetDataForUser (result);
       
		// Passing true lets Route resume tutorial battles, which it skips when called with the
		// default false.
		GameCore.instance.StartCoroutine (Route (true));
	}

    //ルートの処理
	public IEnumerator Route(bool isTitle = false)
	{
		// The overlay is hidden and input is blocked; the branches below re-enable input
		// themselves or hand off to another coroutine.
		GameCore.instance.ActiveNowLoad (false, "通信中...");
		GameCore.instance.ActiveClick (false);

        //メンテナンス中の場合はメンテナンス表示
		if (GameLogin.isMaintenace) {
			MaintenanceWindowAction.Create (GameCore.instance.Main, GameValue.Layer.maintenance_open);
			yield return null;

			GameCore.instance.ActiveClick  (true);
		} else if (UserModel.myUser.isTutorial) {
            //チュートリアルを一度もしたことがない場合の分岐
            int point = UserModel.myUser.tutorialPoint;
			Debug.Log ("チュートリアル Route:" + point);
			switch (point) {
			    case 1://最初のチュートリアル
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().Name ());
				    break;
			    case 2://チュートリアル前半の表示
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().TutorialPlayStory ());
				    break;
			    case 3://チュートリアルのバトル
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().TutorialBattleStart ());
				    break;
			    case 4:
			    case 5:
			    case 6:
			    case 7:
			    case 8:
			    case 1000:
			    case 1001:
				    GameCore.instance.ActiveClick (true);
				    if (isTitle)
					    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().TutorialBattleStart ());
				    break;
                //チュートリアルのバトルをやり直す場合
			    case 9:
                case 1002:
				    // For 9 and 1002 with isTitle set, a pending quest restarts the battle, a
				    // pending dungeon runs its end handling, and otherwise the tutorial is
				    // advanced through GameManager.
				    GameCore.instance.ActiveClick (true);
				    if (isTitle) {
					    if (UserModel.myUser.isQuest) {
						    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<BattleController> ().BattleStart ());
					    } else if (UserModel.myUser.isDungeon) {
						    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DungeonController> ().End ());
						} else {
                            SingletonMonoBehaviour<GameManager>.Instance.TutorialNext();//バグ知らずの対策
                        }
				    }
				    break;
			    case 10://チュートリアル後半の表示
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().TutorialPlayStory2 ());
				    break;
			    case 11://メインに遷移
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().MainFromTutorial ());
				    break;
			    case 1003://ダミー
				    break;
			    case 12://終わり
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().End ());
				    break;
			    default:
				    //部分的に出来ていない可能性があるので、チュートリアルを優先する
				    Debug.Log ("チュートリアルの範囲外!!");
				    GameCore.instance.StartCoroutine (GameCore.instance.LoadC<TutorialController> ().End ());
				    break;
			}
		} else if (UserModel.myUser.isRankBattle || UserModel.myUser.isRankUpBattle || UserModel.myUser.isChallengeBattle) {//ランクバトルを一度も出来なかった場合の分岐
			// Arena-type battles restore the arena party number before offering the retry dialog.
			GameValue.selectParty = UserModel.myUser.arenaPartyNumber;
			WarningAction.CreateForBattleRetry ();
			GameCore.instance.ActiveClick (true);
		} else if (UserModel.myUser.isQuest) {//クエストでバトルを一度も出来ていない場合の分岐	
			WarningAction.CreateForBattleRetry ();
			GameCore.instance.ActiveClick (true);
		} else if (UserModel.myUser.isDungeon) {//ダンジョンで途中で終わっている場合の分岐
            // A section counter past the section count sends the run straight to the dungeon's end
            // handling; nowSection 4 with sectionCount 3 does this, while 3 with 3 offers a retry.
            if (BaseGameBattle.nowSection > BaseGameBattle.sectionCount)            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
            }
            else
            {
                WarningAction.CreateForDungeonRetry();
                GameCore.instance.ActiveClick(true);
            }
		} else if (UserModel.myUser.isCoop) {//協力バトルの場合の分岐
			GameValue.selectParty = UserModel.myUser.coopPartyNumber;
			// A still-valid coop room offers a retry; otherwise the session is reported as a coop
			// loss through BattleController.Result.
			if (UserModel.myUser.coopValidRoom) {
				WarningAction.CreateForBattleRetry ();
				GameCore.instance.ActiveClick (true);
			} else {
				Debug.Log ("flag:coop");
				GameCore.instance.StartCoroutine (GameCore.instance.LoadC<BattleController> ().Result (GameValue.BattleResult.coop_lose));
			}
		} else {//通常時
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<HomeController> ().MainFromTitle ());
		}
	}

    //ステータスの確認
	public IEnumerator Info()
	{
		GameCore.instance.ActiveClick (false);
		yield return null;
		UserInfoWindowAction.Create (GameValue.Layer.window_const);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

    //名前変更確認
	public IEnumerator RenameConfirm()
	{
		GameCore.instance.ActiveClick (false);
		yield return null;
		WarningAction.CreateForRename (GameValue.Layer.name_change);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}
	//名前の変更
	public IEnumerator ExecuteRename ()
	{
		GameCore.instance.ActiveClick (false);
		BaseGameBattle.BattleDataRefresh ();

		GameApi api = new GameApi ();
		api.AddParam ("scene", "user/rename");
		api.AddParam ("game_key", GameValue.gameKey);
		// The new name is read from GameValue.tempString and URL-escaped before it is added as a
		// parameter.
		api.AddParam ("name", WWW.EscapeURL(GameValue.tempString));
		yield return StartCoroutine (ExecuteAndNowLoad (api));
		JsonObject result = CheckErrorStatusAndMaintenance (api);
		if (result == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "名前の変更に失敗しました", "閉じる", GameValue.Layer.warning_high);
			}
			yield break;
		}
		GameValue.SetDataForUser (result);
		yield return null;

		// The home header is refreshed only when a HomeMainAction instance exists.
		if (HomeMainAction.instance != null) {
			HomeMainAction.instance.UpdateHeader ();
		}
		WarningAction.CreateSingle ("名前変更完了", "名前を変更しました！", "閉じる", GameValue.Layer.warning_top);
		//変更した際はステータス画面を閉じる
		var closeObj = CustomGameObject.FindChild (GameCore.instance.Main.gameObject,"WindowUserInfoWindow");
		if (closeObj != null) {
			UnityEngine.Object.Destroy (closeObj);
		}
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	//バトル終了時の処理 30分ルールの予防
	public IEnumerator BattleEnd()
	{
		Debug.Log ("BattleEnd");
		GameCore.instance.ActiveClick (false);

		GameApi api = new GameApi ();
		api.AddParam ("scene", "user/battle_end");
		api.AddParam ("game_key", GameValue.gameKey);
		yield return StartCoroutine (ExecuteAndNowLoad (api));
		JsonObject result = CheckErrorStatusAndMaintenance (api, GameRetry.RetryStatus.None, GameValue.Layer.warning);
		if (result == null)
			yield break;

		//バトルの終了
		GameValue.SetDataForUser (result);
		// The notice is shown only after the returned user data has been stored.
		WarningAction.Create ("デバッグ", "バトルを脱出しました！", GameValue.Layer.warning_top);
		yield return null;
		GameCore.instance.ActiveClick (true);
	}
}
