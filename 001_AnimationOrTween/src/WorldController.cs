/*
 * Drives the world, dungeon and helper screens and the requests that start a dungeon run. Most
 * screen coroutines share one pattern: block input, fade out, rebuild GameCore.Main, create the
 * screen under it, play the menu BGM where used, fade in and re-enable input. Helper fetches
 * helper units from the server only when none are cached, then shows the helper list. Execute
 * posts the chosen dungeon, helper and party to dungeon/begin and hands off to
 * DungeonController.Lobby. The tutorial variants reuse these flows, and TutorialHelper and
 * TutorialExecute load a fixed helper from GameTutorial instead of calling the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class WorldController : CommonController
{
	//ワールド選択画面を表示する処理
	public IEnumerator NormalWorld()
	{
        GameCore.instance.ActiveClick (false);

		//フェードアウトの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

		//メインオブジェクトを再構築して親子下にワールド選択を作成
		GameCore.instance.Refresh (false);

		yield return null;

		WorldListAction.Create(GameCore.instance.Main, GameValue.Layer.base_const);

		//ワールド選択のBGMを再生
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		//フェードインの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick (true);
	}

    //期間限定ワールド
	public IEnumerator EventWorld()
	{
		GameCore.instance.ActiveClick (false);

		//フェードアウトの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

		//メインオブジェクトを再構築して親子下にワールド選択を作成
		GameCore.instance.Refresh (false);

		yield return null;

		WorldEventListAction.Create (GameCore.instance.Main, GameValue.Layer.base_const);

		//ワールド選択のBGMを再生
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		//フェードインの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick (true);
	}

    //発注書
	public IEnumerator Order()
	{
		GameCore.instance.ActiveClick (false);

		//フェードアウトの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

		//メインオブジェクトを再構築して親子下にワールド選択を作成
		GameCore.instance.Refresh (false);

		yield return null;

		// The extra 0 passed to OrderListAction.Create is the only difference from the other list
		// screens' creation calls.
		OrderListAction.Create (GameCore.instance.Main, GameValue.Layer.base_const, 0);

		//ワールド選択のBGMを再生
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		//フェードインの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick (true);
	}

    //ダンジョン画面を表示する処理
    public IEnumerator Dungeon()
    {
        GameCore.instance.ActiveClick(false);

        //フェードアウトの処理へ
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

        //メインオブジェクトを再構築して親子下にワールド選択を作成
        GameCore.instance.Refresh(false);

        yield return null;

        DungeonListAction.Create(GameCore.instance.Main, GameValue.Layer.base_const);

        //ワールド選択のBGMを再生
        SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

        //フェードインの処理へ
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		//初回チェック
		if (GameWorld.isFirstClear)
		{
			// The first-clear notice opens only after the fade-in finishes, on top of the dungeon
			// list.
			ReleaseWorldWindowAction.Create(GameCore.instance.Main, GameValue.Layer.quest_guide);
		}
		yield return null;

        GameCore.instance.ActiveClick(true);
    }

    //AP回復の確認画面
	public IEnumerator RecoveryApConfirm(MasterDungeonModel masterDungeon)
	{
		GameCore.instance.ActiveClick (false);

		RecoveryApConfirmAction.Create (masterDungeon);

		yield return null;

		GameCore.instance.ActiveClick  (true);
	}

	//APアイテムの使用
	public IEnumerator ItemUsed(int itemId)
	{
		GameCore.instance.ActiveClick (false);

		GameApi api = new GameApi();
		api.AddParam("scene","item/use_for_user");
		api.AddParam("game_key",GameValue.gameKey);
		api.AddParam("master_item_id",itemId);
		yield return StartCoroutine(ExecuteAndNowLoad(api));

		// Errors here go to ApiError, and the coroutine ends without the maintenance check the
		// other requests use.
		if (api.isError) {
			ApiError (api.result);
			yield break;
		}
		JsonObject result = StringToJsonObject(api.isError,ref api.result);

		//データの更新
		GameValue.SetDataForUser(result);

		//使用確認表示
		string message_list=result.GetString("message_list");
		// The confirmation window appears only when the server returned a non-empty message_list.
		if (!string.IsNullOrEmpty (message_list)){
			CommonMessageAction.Create("確認",message_list);
		}
	
		yield return null;

		GameCore.instance.ActiveClick  (true);
	}

    //ヘルプ
	public IEnumerator Helper()
	{
		GameCore.instance.ActiveClick (false);

        System.DateTime dungeonDate = UserModel.myUser.GetLastDungeonDate;
		// Only the calendar day is compared, so a last dungeon at 23:59 and a current time of
		// 00:01 the next day counts as a new day and clears the helper-user data.
		if(dungeonDate.Date != XDate.NowDate.Date)
		{
            UserModel.myUser.ClearHelperUserIdData();
		}

		//ヘルパーを取得していない場合は取得
		if (GameUnitModel.GetHelpers().Count < 1) {
			GameApi api = new GameApi ();
			api.AddParam ("scene", "battle/helpers");
			api.AddParam ("game_key", GameValue.gameKey);
			yield return StartCoroutine (ExecuteAndNowLoad (api));
			JsonObject result = CheckErrorStatusAndMaintenance (api, GameRetry.RetryStatus.WorldHelper, GameValue.Layer.warning);
			if (result == null)
				yield break;

			yield return null;

			//ヘルパー情報
			GameUnitModel.SetHelper (result.GetObject ("user_unit_temp"));
		}
			
        //フェードアウトの処理へ
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

        //メインオブジェクトを再構築して親子下にワールド選択を作成
        GameCore.instance.Refresh (false);

		yield return null;

        GameObject obj = HelperListAction.Create(GameCore.instance.Main, GameValue.Layer.base_const);
        //生成したスクロールを表示
        HelperListAction act = obj.GetComponent<HelperListAction>();
        // The scroll is set up while the screen is still faded out, before FadeEnd runs.
        act.SettingScroll();

        yield return null;

		//フェードインの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

        GameCore.instance.ActiveClick  (true);
	}

    //ダンジョンの確認画面
	public IEnumerator DungeonConfirm()
	{
		GameCore.instance.ActiveClick (false);

		var main = DungeonConfirmAction.Create (GameCore.instance.Main, GameValue.Layer.quest_go);
		//初回表示画像が真っ白に表示される件の対応
		main.SetActive(false);
		yield return null;
		main.SetActive(true);
        GameCore.instance.ActiveClick(true);
	} 

	//ダンジョンの確認画面（編成に進む）
	public IEnumerator WarningNonParty()
	{
		GameCore.instance.ActiveClick (false);

		var main = WarningAction.Create ( GameCore.instance.Main, GameValue.Layer.neccesary_confirm );
		// The generic warning window is switched to its no-party content before it is shown.
		main.GetComponent<WarningAction> ().UpdateNonParty();
		
		yield return null;

		GameCore.instance.ActiveClick  (true);
	} 

    //ヘルプ受け取り後処理
	public IEnumerator Execute()
	{
		GameCore.instance.ActiveClick (false);

		BaseGameBattle.BattleDataRefresh ();

		GameApi api = new GameApi ();
		api.AddParam ("scene", "dungeon/begin");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("master_dungeon_id", GameValue.selectDungeon);
		// A selectHelper below 0 means no helper and sends -1; otherwise it indexes the cached
		// helpers, so selectHelper 2 sends the id of the third helper, and the index must be
		// within GetHelpers().
		api.AddParam ("user_unit_temp_id", GameValue.selectHelper < 0 ? -1 : GameUnitModel.GetHelpers () [GameValue.selectHelper].id);
		api.AddParam ("party_number", GameValue.selectParty);
		// Execute sends 1 for use_ap_stone_flag, while TutorialExecute sends 0.
		api.AddParam ("use_ap_stone_flag", 1);
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		//エラーとメンテナンスチェック
		JsonObject result = CheckErrorStatusAndMaintenance (api, GameRetry.RetryStatus.WorldExecute, GameValue.Layer.warning);
		if (result == null)
			yield break;

		yield return null;

		//クエスト開始完了
		GameValue.SetDataForUser (result);

		//ダンジョン開始の処理へ
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DungeonController> ().Lobby ());
	}

    //ストーリーの受け取り
	public IEnumerator PlayStory(int dungeonId, string scenarioURL, string scenarioLabel, DungeonButtonAction act = null)
    {
		GameCore.instance.ActiveClick (false);
		yield return null;

		GameApi api = new GameApi ();
		api.AddParam ("scene", "dungeon/watch_story");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("master_dungeon_id", dungeonId);
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		//エラーとメンテナンスチェック
		JsonObject result = CheckErrorStatusAndMaintenance (api);
		// On a null result the story is not played and the button is not updated.
		if (result == null) {
            yield break;
        }

        // プレイヤー情報設定
        GameValue.SetDataForUser (result);

		GameCore.instance.ActiveClick (true);

        // Playback starts only after the server accepts the watch request and the user data is
        // updated; the ADV resource URL comes from master data.
        SingletonMonoBehaviour<GameStoryManager>.Instance.PlayStory(scenarioURL, scenarioLabel, MasterDefineModel.GetADVResorceURL());

        // The optional button is told that the story has started.
        if (act != null)
        {
            act.UpdateStoryStart();
        }
    }

	#region チュートリアル
	public IEnumerator TutorialNormalWorld()
	{
		// The full NormalWorld flow, including its fade-in and the return of input, finishes
		// before the tutorial guide is added.
		yield return NormalWorld ();
		//チュートリアルの表示
		SingletonMonoBehaviour<GameManager>.Instance.CreateTutorialGuide(false);	
	}

	public IEnumerator TutorialDungeon()
	{
		// The guide is created only after Dungeon, including its first-clear check, has finished.
		yield return Dungeon ();
		//チュートリアルの表示
		SingletonMonoBehaviour<GameManager>.Instance.CreateTutorialGuide(false);	
	}

	//アンナちゃんの表示
	public IEnumerator TutorialHelper()
	{
		// The helper list is filled from GameTutorial.annachan instead of a server request, so the
		// screen shows that fixed helper.
		GameCore.instance.ActiveClick (false);

		//チュートリアルを攻略情報に入れる
		var result = new JsonObject (GameTutorial.annachan);

		//ヘルパー情報配列へ挿入
		GameUnitModel.SetHelper (result.GetObject ("user_unit_temp"));

		//フェードアウトの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(GameValue.Layer.fade));

        //メインオブジェクトを再構築して親子下にワールド選択を作成
        GameCore.instance.Refresh (false);

		yield return null;

        GameObject obj = HelperListAction.Create (GameCore.instance.Main, GameValue.Layer.base_const);

		//生成したスクロールを表示
        HelperListAction act = obj.GetComponent<HelperListAction>();
		act.SettingScroll ();

		//今の画面のチュートリアルの表示
		SingletonMonoBehaviour<GameManager>.Instance.CreateTutorialGuide(false);	

		yield return null;

		//フェードインの処理へ
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick  (true);
	}

	//アンナちゃんのダンジョン攻略
	public IEnumerator TutorialExecute()
	{
		GameCore.instance.ActiveClick (false);

		BaseGameBattle.BattleDataRefresh ();

		//チュートリアルのユニットを攻略情報とヘルパー情報に入れる
		var result = new JsonObject (GameTutorial.annachan);
		// SetHelper fills the helper list from the fixed data, and selectHelper 0 points at its
		// first entry, so the begin request sends that unit's id.
		GameUnitModel.SetHelper (result.GetObject ("user_unit_temp"));
		GameValue.selectHelper = 0;

		GameApi api = new GameApi ();
		api.AddParam ("scene", "dungeon/begin");
		api.AddParam ("game_key", GameValue.gameKey);
		api.AddParam ("master_dungeon_id", GameValue.selectDungeon);
		api.AddParam ("user_unit_temp_id", GameValue.selectHelper < 0 ? -1 : GameUnitModel.GetHelpers () [GameValue.selectHelper].id);
		api.AddParam ("party_number", GameValue.selectParty);
		api.AddParam ("use_ap_stone_flag", 0);
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		//エラーとメンテナンスチェック
		result = CheckErrorStatusAndMaintenance (api, GameRetry.RetryStatus.None, GameValue.Layer.warning);
		if (result == null) {
			yield break;
		}

		yield return null;

		//クエスト開始完了
		GameValue.SetDataForUser (result);

		//ダンジョン開始の処理へ
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<DungeonController> ().Lobby ());
	}
	#endregion
}
