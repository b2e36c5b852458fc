/*
 * Runs the paid-stone shop: loading shop data, opening the pay window and carrying an in-app
 * purchase through a chain of coroutines. Execute checks the product list and starts
 * ExecutePhase1, which buys through GamePay. Success goes to ExecutePhase2, which registers the
 * receipt with the server and consumes the purchase. A failure with response 7, or a pending
 * product id found by Window, goes to ExecutePhase4, which restores and consumes before handing
 * over to ExecutePhase2 in restore mode. Each phase polls GamePay.instance.paymentStatus once per
 * frame and starts the next phase on GameCore instead of awaiting it, so one phase ending does not
 * mean the purchase is done.
 */
using UnityEngine;
using System.Collections;

public class CoinController : CommonController {
	public IEnumerator Info() {
		GameCore.instance.ActiveClick(false);
		yield return null;
		CheckStoneWindowAction.Create(3450);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Fetches shop master and user data. On any error, CheckErrorStatusAndMaintenance has already
	/// shown a window (a retry window tagged CoinDataLoad for a transport error), so the coroutine
	/// just stops.
	/// </summary>
	public IEnumerator DataLoad() {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "game/shop_data");
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.CoinDataLoad);
		if(result == null) yield break;
		yield return null;

		// Master data is applied before user data, and each step gets its own frame.
		GameValue.SetDataForMaster(result);
		yield return null;
		GameValue.SetDataForUser(result);
		yield return null;

		// Window runs on GameCore's coroutine host, using the controller returned by LoadC.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinController>().Window());
	}

	public IEnumerator Window() {
		GameCore.instance.ActiveClick(false);
		yield return null;
		PayWindowAction.Create(3450);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		// A non-empty purchaseProductId sends the matching shop entry to ExecutePhase4 to restore
		// it. Input stays locked until that flow ends.
		if(GamePay.instance.purchaseProductId != string.Empty) {
			GameCore.instance.StartCoroutine(
				GameCore.instance.LoadC<CoinController>().ExecutePhase4(MasterStoneModel.shops.Find(
					x => x.code == GamePay.instance.purchaseProductId))
			);
		}else{
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// Debug purchase: asks the server to grant stone id with debug set and no receipt, without
	/// going through GamePay. The warning is skipped under maintenance because MaintenaceError has
	/// already shown its own window.
	/// </summary>
	public IEnumerator ExecuteForDebug(int id) {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/execute_pay");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("master_stone_id", id);
		gameApi.AddParam("debug", 1);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi);
		if(result == null) {
			if(GameApi.isMaintenance == false){
				WarningAction.CreateSingle("通信エラー", "購入に失敗しました","閉じる",10000);
			}
			yield break;
		}

		// JunctionForUser is awaited before SetDataForUser, the same order ExecutePhase2 uses.
		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
		GameValue.SetDataForUser(result);
		yield return null;

		GameCore.instance.ActiveClick(true);
		yield return null;

		SoundManager.Instance.PlaySE(11);
		MasterStoneModel masterStone = MasterStoneModel.Find(
			x => x.id == id
		);
		WarningAction.CreateStoneAndRewardList("購入完了", masterStone);

		// callbackStoneBuy is optional and runs after the completion window is created.
		if(MasterStoneModel.callbackStoneBuy != null) {
			MasterStoneModel.callbackStoneBuy();
		}
	}

	public IEnumerator ExecuteConfirm(MasterStoneModel masterStone) {
		GameCore.instance.ActiveClick(false);
		yield return null;
		WarningAction.CreateForPayConfirm(masterStone);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Entry point for a real purchase. If id matches no MasterStoneModel, an error window is shown
	/// and input is unlocked.
	/// </summary>
	public IEnumerator Execute(int id) {
		GameCore.instance.ActiveClick(false);
		GamePay.instance.Begin();

		MasterStoneModel masterStone = MasterStoneModel.Find(
			x => x.id == id
		);
		if(masterStone == null) {
			WarningAction.Create("課金情報エラー", "課金データは有効ではありません。", 3500);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// Checks once per frame until GamePay finishes loading products; isProduct then tells
		// whether loading worked.
		while(GamePay.instance.isProductLoad == true) {
			yield return null;
		}
		if(GamePay.instance.isProduct == false) {
			WarningAction.Create("課金情報エラー", "課金データの取得に失敗しました。\n時間を置いてから再度お確かめください。", 3500);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		GameCore.instance.StartCoroutine(ExecutePhase1(masterStone));
	}

	/// <summary>
	/// Resets GamePay and starts the store purchase for the stone's code, then waits while the
	/// status stays ExecuteForPurchase.
	/// </summary>
	public IEnumerator ExecutePhase1(MasterStoneModel masterStone) {
		GameCore.instance.ActiveClick(false);
		GamePay.instance.Reset();
		GamePay.instance.ExecutePurchase(masterStone.code);
		while(GamePay.instance.paymentStatus == GamePay.Status.ExecuteForPurchase) {
			yield return null;
		}

		if(GamePay.instance.paymentStatus == GamePay.Status.FailedForPurchase) {
			// Response 7 goes to the restore path in ExecutePhase4 instead of showing a failure.
			if(GamePay.instance.response == 7) {
				GameCore.instance.StartCoroutine(ExecutePhase4(masterStone));
			}else{
				WarningAction.Create("課金に失敗しました", "課金がキャンセルもしくは失敗しました。\n時間を置いてから再度お確かめください。", 3500);
				GamePay.instance.Reset();
				GameCore.instance.ActiveClick(true);
			}
			yield break;
		}else if(GamePay.instance.paymentStatus == GamePay.Status.SuccessForPurchase) {
			GameCore.instance.StartCoroutine(ExecutePhase2(masterStone));
			yield break;
		}
		// Reached only when waiting stops on a status that is neither FailedForPurchase nor
		// SuccessForPurchase.
		WarningAction.Create("課金に失敗しました", "課金に失敗しました。\n時間を置いてから再度お確かめください。", 3500);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Sends the URL-escaped receipt and signature held by GamePay to the server for masterStone.
	/// isRestore only changes which windows follow the server's answer.
	/// </summary>
	public IEnumerator ExecutePhase2(MasterStoneModel masterStone,bool isRestore = false){
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "shop/execute_pay");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("receipt", WWW.EscapeURL(GamePay.instance.purchaseReceipt));
		gameApi.AddParam("signature", WWW.EscapeURL(GamePay.instance.purchaseSignature));
		gameApi.AddParam("master_stone_id", masterStone.id);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		// Stored before the error check, so a retry tagged CoinExecutePhase2 has the stone
		// available. The 3500 offset puts a retry window at depth 10500.
		GameRetry.masterStone = masterStone;
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.CoinExecutePhase2, 3500);
		if(result == null) yield break;
		yield return null;
		
		// Runs for every reply that passed the error check, before payment_status is read.
		GamePlugin.SendPayment(masterStone);

		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
		GameValue.SetDataForUser(result);

		// Restore mode: only payment_status 0 consumes the purchase and shows a completion window
		// naming the stone. Status 1 and other values just unlock input.
		if(isRestore == true) {
			if(result.GetInt("payment_status") == 0) {
				GamePay.instance.ExecuteConsume();
				while(GamePay.instance.paymentStatus == GamePay.Status.ExecuteForConsume) {
					yield return null;
				}
				WarningAction.Create("購入完了", "正常に反映されなかった\n魔王石を追加しました。\n\n該当の商品 [FFFF00]"  + masterStone.name + "[-]" , 3500);
				GamePay.instance.Reset();
				GameCore.instance.ActiveClick(true);
			}else if(result.GetInt("payment_status") == 1) {
				GameCore.instance.ActiveClick(true);
			}else{
				GameCore.instance.ActiveClick(true);
			}
		}else{
			// Normal mode: status 0 consumes, shows the reward list and runs callbackStoneBuy.
			// Status 1 shows an already-completed warning; any other value shows a generic error.
			if(result.GetInt("payment_status") == 0) {
				GamePay.instance.ExecuteConsume();
				while(GamePay.instance.paymentStatus == GamePay.Status.ExecuteForConsume) {
					yield return null;
				}
				WarningAction.CreateStoneAndRewardList("購入完了", masterStone);
				GamePay.instance.Reset();

				if(MasterStoneModel.callbackStoneBuy != null) {
					MasterStoneModel.callbackStoneBuy();
				}

				GameCore.instance.ActiveClick(true);
			}else if(result.GetInt("payment_status") == 1) {
				WarningAction.Create("課金に失敗しました", "この課金処理は既に成立しています。", 3500);
				GameCore.instance.ActiveClick(true);
			}else{
				WarningAction.Create("課金エラー", "課金に失敗しました。", 3500);
				GameCore.instance.ActiveClick(true);
			}
		}
	}

	/// <summary>
	/// Restore path. It does not lock input itself; Window and ExecutePhase1 have already locked
	/// it. It restores the product by code, then consumes it.
	/// </summary>
	public IEnumerator ExecutePhase4(MasterStoneModel masterStone) {
		GamePay.instance.ExecuteRestore(masterStone.code);
		while(GamePay.instance.paymentStatus == GamePay.Status.ExecuteForRestore) {
			yield return null;
		}
		if(GamePay.instance.paymentStatus == GamePay.Status.FailedForRestore) {
			// After a failed restore, an empty purchaseReceipt ends the flow with a warning. A
			// non-empty one still lets ExecutePhase2 try the server in restore mode.
			if(GamePay.instance.purchaseReceipt == string.Empty) {
				WarningAction.Create("課金エラー", "情報を取得できませんでした。\n時間を置いてから再度お確かめください。", 3500);
				GamePay.instance.Reset();
				GameCore.instance.ActiveClick(true);
			}else{
				GameCore.instance.StartCoroutine(ExecutePhase2(masterStone, true));
			}
			yield break;
		}
	
		GamePay.instance.ExecuteConsume();
		while(GamePay.instance.paymentStatus == GamePay.Status.ExecuteForConsume) {
			yield return null;
		}

		// A failed consume with a receipt and a successful consume both go to ExecutePhase2 in
		// restore mode. A failed consume without a receipt, or any other status, ends with a
		// warning and Reset.
		if(GamePay.instance.paymentStatus == GamePay.Status.FailedForConsume) {
			if(GamePay.instance.purchaseReceipt == string.Empty) {
				WarningAction.Create("課金エラー", "情報の初期化ができませんでした。\n時間を置いてから再度お確かめください。", 3500);
				GamePay.instance.Reset();
				GameCore.instance.ActiveClick(true);
			}else{
				GameCore.instance.StartCoroutine(ExecutePhase2(masterStone, true));
			}
			yield break;
		}else if(GamePay.instance.paymentStatus == GamePay.Status.SuccessForConsume) {
			GameCore.instance.StartCoroutine(ExecutePhase2(masterStone, true));
			yield break;
		}
		WarningAction.Create("課金エラー", "情報の初期化ができませんでした。\n時間を置いてから再度お確かめください。", 3500);
		GamePay.instance.Reset();
		GameCore.instance.ActiveClick(true);
	}
}
