/*
 * Handles the point screen and its paid actions: AP and BP recovery, and widening the unit, item
 * and friend slots. The Confirm methods check the user's max flags first; if the value is already
 * at its limit they show a warning and stop, otherwise they open the matching confirmation dialog.
 * The Execute methods send the request, store the response through GameValue.SetDataForUser and
 * report completion. ExecuteExtend maps its type argument to one of three extend scenes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ポイント.
/// </summary>
public class PointController : CommonController{

	/// <summary>
	/// 一覧
	/// </summary>
	/// <returns>The list.</returns>
	public IEnumerator List()
	{
		GameCore.instance.ActiveClick(false);
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// 画面ロード
		PointListAction.Create(GameCore.instance.Main, 1);
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 確認
	/// </summary>
	/// <returns>The confirm for ap.</returns>
	public IEnumerator ConfirmForAp()
	{
		// When AP is already full, no confirmation dialog is created and clicks are re-enabled on
		// the early exit.
		GameCore.instance.ActiveClick(false);
		
		// ピッタリの場合
		if (UserModel.myUser.isMaxAp)
		{
			// 警告
			WarningAction.Create("警告", "APが満タンです！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		
		// 警告
		WarningAction.CreateForRecoverAp();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ap回復
	/// </summary>
	/// <returns>The execute ap charge.</returns>
	public IEnumerator ExecuteApCharge()
	{
		// The full-AP check is repeated here, so a charge started while AP is full stops before
		// any request is sent.
		GameCore.instance.ActiveClick(false);
		
		// ピッタリの場合
		if (UserModel.myUser.isMaxAp)
		{
			// 警告
			WarningAction.Create("警告", "APが満タンです！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// 通信
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/ap_charge");
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "APの回復に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);

		yield return null;
		
		WarningAction.Create("完了", "APが全回復しました！", 220);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 確認
	/// </summary>
	/// <returns>The confirm for bp.</returns>
	public IEnumerator ConfirmForBp()
	{
		GameCore.instance.ActiveClick(false);
		
		// 満タンだったらスルー
		if (UserModel.myUser.isMaxBp)
		{
			// 警告
			WarningAction.Create("警告", "バトルポイントが満タンです！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			
			yield break;
		}
		
		yield return null;
		
		// 警告
		WarningAction.CreateForRecoverBp();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// bp 回復
	/// </summary>
	/// <returns>The execute bp charge.</returns>
	public IEnumerator ExecuteBpCharge()
	{
		GameCore.instance.ActiveClick(false);

		// 通信
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "user/bp_charge");
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "バトルポイントの回復に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);

		yield return null;
		
		WarningAction.Create("完了", "バトルポイントが全回復しました！", 220);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ユニット確認
	/// </summary>
	/// <returns>The confirm for extend unit.</returns>
	public IEnumerator ConfirmForExtendUnit()
	{
		// The three extend confirmations share one shape, each checked against its own isExtendMax
		// flag for units, items or friends.
		GameCore.instance.ActiveClick(false);
		
		if (UserModel.myUser.isExtendMaxForUnit)
		{
			// 警告
			WarningAction.Create("警告", "これ以上拡張することができません！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		
		WarningAction.CreateForExtendUnit();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// アイテム確認
	/// </summary>
	/// <returns>The confirm for extend item.</returns>
	public IEnumerator ConfirmForExtendItem()
	{
		GameCore.instance.ActiveClick(false);
		
		if (UserModel.myUser.isExtendMaxForItem)
		{
			// 警告
			WarningAction.Create("警告", "これ以上拡張することができません！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		
		WarningAction.CreateForExtendItem();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// フレンド確認
	/// </summary>
	/// <returns>The confirm for extend friend.</returns>
	public IEnumerator ConfirmForExtendFriend()
	{
		GameCore.instance.ActiveClick(false);
		
		if (UserModel.myUser.isExtendMaxForFriend)
		{
			// 警告
			WarningAction.Create("警告", "これ以上拡張することができません！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		yield return null;
		
		WarningAction.CreateForExtendFriend();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 拡張
	/// </summary>
	/// <returns>The execute extend.</returns>
	/// <param name="type">Type.</param>
	public IEnumerator ExecuteExtend(int type)
	{		
		// type selects the scene: 1 for units, 2 for items, 3 for friends. Any other value adds no
		// scene parameter, still sends the request, and on success shows no completion dialog.
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		
		// ユニット
		if (type == 1)
		{
			gameApi.AddParam("scene", "extend/execute_unit");
		}
		// アイテム
		else if (type == 2)
		{
			gameApi.AddParam("scene", "extend/execute_item");
		}
		// フレンド
		else if (type == 3)
		{
			gameApi.AddParam("scene", "extend/execute_friend");
		}
		
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// Errors are handled here directly instead of through CheckErrorStatusAndMaintenance. A
		// request error goes through ThrowError and FatalError, and a reply whose status field is
		// false goes through WarningError. Both paths re-enable clicks before leaving.
		if (gameApi.isError)
		{
			ThrowError(gameApi.result);
			FatalError(0, gameApi);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// The result string is passed by ref, so StringToJsonObject may replace gameApi.result
		// while converting it.
		JsonObject data = CommonController.StringToJsonObject(gameApi.isError, ref gameApi.result);
		if (!data.GetBool("status"))
		{
			WarningError(0, gameApi);
			yield return null;
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		
		// データを格納
		GameValue.SetDataForUser(data);
		
		yield return null;
		
		// ユニット
		if (type == 1)
		{
			// Each type gets its own completion message, following the same branches as the scene
			// selection above.
			WarningAction.Create("ユニット枠拡張完了", "ユニット枠を拡張しました！", 220);
		}
		// アイテム
		else if (type == 2)
		{
			WarningAction.Create("道具枠拡張完了", "道具枠を拡張しました！", 220);
		}
		// フレンド
		else if (type == 3)
		{
			WarningAction.Create("フレンド枠完了", "フレンド枠を拡張しました！", 220);
		}
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
}
