/*
 * Handles account transfer: reading and renewing the transfer password, and taking over another
 * account by id and password. Info and UpdatePassword both store user_converter.password in
 * GameConvert.convertPassword, and Info also opens the info window. A successful Execute replaces
 * the local game key.
 */
using UnityEngine;
using System.Collections;

public class ConvertController : CommonController {
	public IEnumerator Info() {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "convert/open");
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		// The one-argument call uses the static checker, which unlocks input on failure. The
		// warning is skipped under maintenance because that window is already shown.
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi);
		if(result == null){
			if(GameApi.isMaintenance == false){
				WarningAction.CreateSingle("通信エラー", "引継ぎ情報の取得に失敗しました","閉じる",10000);
			}
			yield break;
		}
		yield return null;
		JsonObject json = new JsonObject(result.GetDictionary("user_converter"));
		GameConvert.convertPassword = json.GetString("password");

		ConvertInfoAction.Create(4500);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator UpdatePassword() {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "convert/update_password");
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi);
		if(result == null){
			if(GameApi.isMaintenance == false){
				WarningAction.CreateSingle("通信エラー", "引き継ぎ情報の更新に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		yield return null;
		JsonObject json = new JsonObject(result.GetDictionary("user_converter"));
		GameConvert.convertPassword = json.GetString("password");
		yield return null;
		GameCore.instance.ActiveClick(true);
	}
	
	public IEnumerator ConvertConfirm() {
		GameCore.instance.ActiveClick(false);
		ConvertAction.Create(4500);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	public IEnumerator Execute(string gameId, string password) {
		GameCore.instance.ActiveClick(false);

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "convert/game_convert");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// Both values are encrypted with CustomString and then URL-escaped. The reply is decrypted
		// too, which is why decrypt is true, with a depth offset of 100.
		gameApi.AddParam("game_id", WWW.EscapeURL(CustomString.EncryptString(gameId)));
		gameApi.AddParam("password", WWW.EscapeURL(CustomString.EncryptString(password)));
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));

		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, 100, true);
		if(result == null) {
			if(GameApi.isMaintenance == false){
				WarningAction.CreateSingle("通信エラー", "引き継ぎに失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		// A positive success value switches UserModel.myUser.gameKey to the key in the reply. Zero
		// or a negative value only shows the mismatch warning.
		if(result.GetInt("success") > 0) {
			WarningAction.Create(
				"引き継ぎ", "引き継ぎ完了しました！",30000);
			UserModel.myUser.gameKey = result.GetString ("game_key");
		}else{
			WarningAction.Create(
				"引き継ぎ", "引き継ぎできません\nIDかパスワードが間違っている可能性があります",30000);
		}

		yield return null;
		GameCore.instance.ActiveClick(true);
	}
}
