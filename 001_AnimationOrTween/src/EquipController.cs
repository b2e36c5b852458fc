using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コントローラー社(会社)ユニット装備
/// </summary>
public class EquipController : CommonController
{
	/// <summary>
	/// インフォ表示
	/// </summary>
	public IEnumerator Unit(UserUnitModel userUnit)
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
	
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		//ユニットInfoロード
		EquipInfoAction.Create(GameCore.instance.Main,2500, userUnit);
	
		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// オート装備表示
	/// </summary>
	public IEnumerator Auto(UserUnitModel userUnit)
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		//waiting for process
		yield return null;
		
		//オート装備ウィンドウロード
		EquipAutoWindowAction.Create(GameCore.instance.Main, 5500, userUnit);
		
		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// オート装備表示
	/// </summary>
	public IEnumerator Auto()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		//waiting for process
		yield return null;
		
		//オート装備ウィンドウロード
		EquipPartyAutoWindowAction.Create(GameCore.instance.Main, 5500);
		
		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 閉じる(任意のオブジェクト)
	/// </summary>
	public IEnumerator Close()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
	
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
	
		// scene を 変更
		Object.Destroy(EquipInfoAction.instance.gameObject);
		
		// 一覧更新
		if((UserUnitDetailAction.instance != null)) UserUnitDetailAction.instance.UpdateUI();
		
		// ホーム画面更新
		if(HomeMainAction.instance != null)         HomeMainAction.instance.UpdateUI(false);
		
		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	
	}

	// 装備実行.
	public IEnumerator Execute(UserUnitModel userUnit, params int[] equips)
	{
		// 配列の個数が0以下の場合.
		int equip1 = equips.Length <= 0 ? -1 : equips[0];
		// Missing slots are sent as -1; for example, two equips {12, 7} give slots 12, 7, -1, -1,
		// -1. Values past the fifth are ignored.
		int equip2 = equips.Length <= 1 ? -1 : equips[1];
		int equip3 = equips.Length <= 2 ? -1 : equips[2];
		int equip4 = equips.Length <= 3 ? -1 : equips[3];
		int equip5 = equips.Length <= 4 ? -1 : equips[4];

		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加. 
		gameApi.AddParam("scene", "equip/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// A null unit sends id 0, and ReloadEquipStatus later is skipped for it.
		gameApi.AddParam("user_unit_id", userUnit != null ? userUnit.id : 0);
		gameApi.AddParam("equip_1", equip1);
		gameApi.AddParam("equip_2", equip2);
		gameApi.AddParam("equip_3", equip3);
		gameApi.AddParam("equip_4", equip4);
		gameApi.AddParam("equip_5", equip5);
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// The raw equips array is kept for retry, not the padded values, so a retry pads it again
		// the same way.
		GameRetry.userUnit = userUnit;
		GameRetry.equips = equips;
		
		// メンテナンスエラーとステータスチェック付きJsonObject取得
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.EquipExecute);
		
		// リトライ
		if (result == null) {
			yield break;
		}
		
		// waiting for process
		yield return null;
		
		//------------
		// UserStatusを設定
		GameValue.SetDataForUser(result);
		
		// waiting for process
		yield return null;
		
		//------------
		// ステータスを再ロード.
		if (userUnit != null) userUnit.ReloadEquipStatus();
		// waiting for process
		yield return null;
		
		//------------
		// ユニット一覧アップデート
		if (EquipInfoAction.instance != null) {
			// The equip screen may already be closed when the reply arrives, so it is only
			// refreshed when it still exists.
			EquipInfoAction.instance.Reset();
			EquipInfoAction.instance.UpdateUI();
		}

		// 一覧画面に戻ったときの取得表示
		if (UserUnitModel.callbackEquipChange != null) {
			// Optional hook so the list screen can show the changed gear when the user goes back
			// to it.
			UserUnitModel.callbackEquipChange.Invoke();
		}
		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick (true);
	}
	
}
