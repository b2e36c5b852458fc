/*
 * Runs the coin shop screen: loading its data, showing the trade list, confirming and buying an
 * item through the server. DataLoad leads into List, while Confirm and Execute are started on
 * their own. Execute ends by calling MasterItemShopModel.callbackItemExecuteEnd.
 */
using System.Collections;

public class CoinShopController : CommonController {
	public IEnumerator DataLoad() {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "coin_shop/data_load");
		// The game key here comes from UserModel.myUser, not from GameValue as in the other
		// controllers.
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.CoinShopDataLoad);
		if(result == null) yield break;
		yield return null;

		// Master data is replaced and user data merged, both awaited, before the same result is
		// applied through GameValue.
		yield return StartCoroutine(GameData.ReplaceForMaster(result));
		yield return StartCoroutine(GameData.JunctionForUser(result));
		yield return null;

		GameValue.SetDataForUser(result);
		yield return null;
		
		GameValue.SetDataForMaster(result);
		yield return null;
		
		GameCore.instance.StartCoroutine(List());
	}
	
	public IEnumerator List() {
		GameCore.instance.ActiveClick(false);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeStart (9001));
		GameCore.instance.Refresh(false);
		yield return null;
		CoinShopTradeListAction.Create(GameCore.instance.Main, 1);
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd ());
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator Confirm(MasterItemShopModel masterShop) {
		GameCore.instance.ActiveClick(false);
		yield return null;
		CoinShopConfirmAction.Create(3500, masterShop);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// Buys one shop item by its id. On failure the static error check has already unlocked input,
	/// and a communication warning appears unless maintenance is flagged.
	/// </summary>
	public IEnumerator Execute(MasterItemShopModel masterShop) {
		GameCore.instance.ActiveClick(false);
		yield return null;
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "coin_shop/execute");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("master_item_shop_id", masterShop.id);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi);
		if(result == null) {
			if(GameApi.isMaintenance == false){
				WarningAction.CreateSingle("通信エラー", "購入に失敗しました","閉じる",10000);
			}
			yield break;
		}
		yield return null;
		GameValue.SetDataForUser(result);

		yield return StartCoroutine(GameData.JunctionForUser(result));

		yield return null;

		SoundManager.Instance.PlaySE(11);
		WarningAction.CreateSingle("確認", masterShop.detail + "\n\nを購入しました！", "閉じる", 3600);
		// Invoked without a null check, so a callback must be registered before Execute reaches
		// this point.
		MasterItemShopModel.callbackItemExecuteEnd.Invoke();
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
}
