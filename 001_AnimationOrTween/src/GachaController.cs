/*
 * Drives the gacha screens as Unity coroutines. DataLoad waits for DataLoadOnly to fetch and store
 * gacha info, then starts Top, which fades to the gacha menu. A draw goes from Execute(count) to
 * one of three Execute overloads chosen from the reply; each fades, builds the result performance
 * and calls Play. The Decide path instead leads to Result. Both draw requests read
 * GameValue.selectInfoGachaId, so it must be set before Execute or Decide runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaController : CommonController {
	
	// データの取得のみ
	public IEnumerator DataLoadOnly(int type = 2, bool arena = false) {
		GameCore.instance.ActiveClick (false);
		
		// データの取得
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "gacha/info_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi, 100, true);
        // On failure no warning is raised here and clicks stay disabled.
        if (context == null) {
            yield break;
        }

        // マスターデータを取得
		GameValue.SetDataForInfo(context);

		GameCore.instance.ActiveClick (true);
	}
	
	// データの取得
	public IEnumerator DataLoad(int type = 2, bool arena = false) {
		// Yielding the enumerator runs DataLoadOnly to completion inside this coroutine. Top
		// therefore starts only after the info data is stored, or after the load returned early on
		// failure.
		yield return DataLoadOnly (type, arena);
		yield return null;
		GameCore.instance.StartCoroutine (Top(type, arena));
	}
	
	// メニュー
	public IEnumerator Top(int type = 2, bool arena = false) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		
		// ガチャメニューの生成
		GachaTopAction.Create(GameCore.instance.Main, 1, type, arena);
		SoundManager.Instance.PlayBGM (GameValue.bgmMenu);
		
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}

	/// <summary>
	/// ConfirmSingle and ConfirmMulti open the same WarningAction window and differ only in the
	/// Update call that fills it.
	/// </summary>
	public IEnumerator ConfirmSingle() {
		GameCore.instance.ActiveClick (false);
		
		// ウィンドウの生成
		GameObject main = WarningAction.Create(GameCore.instance.Main, 30000);
		main.GetComponent<WarningAction>().UpdateGachaSingle();

		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator ConfirmMulti() {
		GameCore.instance.ActiveClick (false);

		// ウィンドウの生成
		GameObject main = WarningAction.Create(GameCore.instance.Main, 30000);
		main.GetComponent<WarningAction>().UpdateGachaMulti();

		yield return null;
		GameCore.instance.ActiveClick (true);
	}
	
	// ガチャの実行
	public IEnumerator Execute(int count, bool isReset = false) {
		// Sends the draw with user_item_id 0 and the requested count. decide_flag 0 is added only
		// when isReset is true.
		GameCore.instance.ActiveClick (false);
		
		// ガチャの実行
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "gacha/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("info_gacha_id", GameValue.selectInfoGachaId);
		gameApi.AddParam("user_item_id", 0);
		gameApi.AddParam("count", count);
		if (isReset) {
			//14クリック時に1連回すので引数チェックを無効化
			gameApi.AddParam("decide_flag", 0);
		}
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));
		
        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "ガチャを回すことに失敗しました", "閉じる", 10000);
			}
			yield break;
        }

        // 情報取得
        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(context));
        // JunctionForUser is awaited to completion before SetDataForUser stores the same reply.
        GameValue.SetDataForUser(context);
		yield return null;

		// rewardType ends up holding the type of the last reward in the list, so only that entry
		// decides the branch. For example, rewards of unit, unit, item take the item path. With an
		// empty list it stays 0.
		int rewardType = 0;

		List<GameRewardModel> rewards = new List<GameRewardModel> ();
		List<object> list = context.GetList("reward");
		foreach(object data in list) {
			JsonObject jsonReward = new JsonObject(data);
			GameRewardModel gameReward = new GameRewardModel(jsonReward.GetInt("type"), jsonReward.GetInt("id"), jsonReward.GetInt("value"), 0, 0, 0);
			rewards.Add(gameReward);
			rewardType = gameReward.type;
		}
		
		// Non-item results are shown from unit data instead. The reset path passes the
		// "temp_unit_csv" strings to the reset performance; otherwise the "user_unit_id" integers
		// are passed.
		if (rewardType == RewardType.item) {
			GameCore.instance.StartCoroutine (Execute (rewards));
		} else {
			if (isReset) {
				GameCore.instance.StartCoroutine (Execute (context.GetListToString("temp_unit_csv")));
			} else {
				GameCore.instance.StartCoroutine (Execute (context.GetListToInt("user_unit_id")));
			}
		}
	}

	/// <summary>
	/// The three Execute overloads share one sequence: fade out, Refresh, build the performance one
	/// frame later, fade back in, wait a frame, then Play. Clicks are left disabled by these
	/// overloads.
	/// </summary>
	public IEnumerator Execute(List<GameRewardModel> rewards) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;

		// 結果演出
		GameObject obj = GachaExecuteAction.Create(GameCore.instance.Main, 1, rewards);
		GachaExecuteAction act = obj.GetComponent<GachaExecuteAction>();
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		yield return null;
		act.Play();
	}

	public IEnumerator Execute(List<int> userUnitIds) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;

		// 結果演出
		GameObject obj = GachaExecuteAction.Create(GameCore.instance.Main, 1, userUnitIds);
		GachaExecuteAction act = obj.GetComponent<GachaExecuteAction>();
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		yield return null;
		act.Play();
	}

	public IEnumerator Execute(List<string> csvs) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;

		// 結果演出
		GameObject obj = GachaExecuteAction.CreateForReset(GameCore.instance.Main, 1, csvs);
		GachaExecuteAction act = obj.GetComponent<GachaExecuteAction>();
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		yield return null;
		act.Play();
	}

	/// <summary>
	/// Opens the unit confirmation window for masterUnit without sending any request.
	/// </summary>
	public IEnumerator ConfirmDecide(MasterUnitModel masterUnit) {
		GameCore.instance.ActiveClick (false);
		
		// ウィンドウの生成
		UnitGachaConfirmAction.Create(GameCore.instance.Main, 30000, masterUnit);
		
		yield return null;
		GameCore.instance.ActiveClick (true);
	}

	// ガチャの実行
	public IEnumerator Decide() {
		// Sends a fixed single draw with decide_flag 1 and no user_item_id, then hands the reply's
		// user_unit_id list to Result after the user data is stored.
		GameCore.instance.ActiveClick (false);
		
		// ガチャの実行
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "gacha/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("info_gacha_id", GameValue.selectInfoGachaId);
		gameApi.AddParam("count", 1);
		gameApi.AddParam("decide_flag", 1);
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

        // エラーチェックとメンテナンスチェック
        JsonObject context = CheckErrorStatusAndMaintenance(gameApi);
        if (context == null) {
			if (!GameApi.isMaintenance) {
				WarningAction.CreateSingle ("通信エラー", "ガチャを回すことに失敗しました", "閉じる", 10000);
			}
			yield break;
        }

        // 情報取得
        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(context));
        GameValue.SetDataForUser(context);
		yield return null;
		
		GameCore.instance.StartCoroutine (Result (context.GetListToInt ("user_unit_id")));
	}

	/// <summary>
	/// Result fades to a static result screen and, unlike the Execute overloads, re-enables clicks
	/// after FadeEnd. The reward overload below builds GachaResultItemAction the same way.
	/// </summary>
	public IEnumerator Result(List<int> userUnitIds) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;
		
		// 結果の生成
		GachaResultAction.Create(GameCore.instance.Main, 1, userUnitIds);
		
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}

	public IEnumerator Result(List<GameRewardModel> rewards) {
		GameCore.instance.ActiveClick (false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh (false);
		yield return null;

		// 結果の生成
		GachaResultItemAction.Create(GameCore.instance.Main, 1, rewards);

		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick (true);
	}
}
