/*
 * Imports data from another game into this account. Execute sends an id and password, decrypts and
 * parses the reply itself instead of using the shared checker, maps error codes to warnings and
 * lists the stones and tickets granted.
 */
using UnityEngine;
using System.Collections;

public class CrossQuestController : CommonController {
	public IEnumerator Info() {
		GameCore.instance.ActiveClick(false);
		ConvertCqInfoAction.Create(4500);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Execute(string gameId, string password) {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "convert/convert_other");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// Unlike in ConvertController, the id and password are only URL-escaped, not encrypted.
		gameApi.AddParam("game_id", WWW.EscapeURL(gameId));
		gameApi.AddParam("password", WWW.EscapeURL(password));
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));

		// A transport error is logged to the server and shows the back-to-title window, and the
		// mismatch warning is shown as well.
		if(ApiError(gameApi: gameApi)) {
			WarningAction.Create(
				"クロスモンスターズからのデータ引継", "引き継ぎできません\nIDかパスワードが間違っている可能性があります",30000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		JsonObject result = StringToJsonObject(gameApi.isError, CustomString.DecryptString(gameApi.result));
		if(result.GetBool("status") == false){
			int error_code = result.GetInt("error_code");
			// error_code 1 and 2 get their own messages; any other code gets the generic mismatch
			// message.
			if(error_code == 1){
				WarningAction.Create(
				"クロスモンスターズからのデータ引継", "引き継ぎできません\nすでに適用済みのIDです。",30000);
			}else if(error_code == 2){
				WarningAction.Create(
				"クロスモンスターズからのデータ引継", "引き継ぎできません\nすでに適用済みのユーザーです。",30000);
			}else{
				WarningAction.Create(
				"クロスモンスターズからのデータ引継", "引き継ぎできません\nIDかパスワードが間違っている可能性があります",30000);
			}
			GameCore.instance.ActiveClick(true);
			yield break;
		}else if(result.GetBool("maintenance")){
			MaintenaceError();
			yield break;
		}
		GameValue.SetDataForUser(result);
		yield return null;
		string tex = "データ引継が完了しました！";
		tex += "\nボーナス魔王石 " + result.GetInt("add_free_stone") + "個";
		tex += "\n有償魔王石 " + result.GetInt("add_pay_stone") + "個";
		// The ticket line appears only when last_clear is 1. For example, add_free_stone 50 and
		// add_pay_stone 0 give stone lines for 50 and 0.
		if(result.GetInt("last_clear") == 1){
			tex += "\n魔王石ガチャチケット " + result.GetInt("add_ticket_count") + "枚";
		}
		tex += "\nが追加されました。";
		WarningAction.Create("クロスモンスターズからのデータ引継", tex,8000);
		GameCore.instance.ActiveClick(true);
	}
}
