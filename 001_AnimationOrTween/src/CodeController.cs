/*
 * Runs campaign codes through two coroutines. Info opens the code input explanation. Execute sends
 * the URL-escaped code to the server and checks the response in a fixed order: transport error,
 * status, maintenance, ended campaign, invalid code, already applied, not received. The first
 * failing check shows its message and stops. User data is applied and success is reported only
 * when every check passes.
 */
using UnityEngine;
using System.Collections;

public class CodeController : CommonController
{
	/// <summary>
	/// コード入力説明
	/// </summary>
	public IEnumerator Info ()
	{
		GameCore.instance.ActiveClick(false);

		CodeInfoAction.Create (4500);

		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// コード実行
	/// </summary>
	public IEnumerator Execute (string code)
	{
		GameCore.instance.ActiveClick(false);

		// WebAPI
		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "campaign/recieve_code");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// Escaping keeps characters such as spaces or & in the code from breaking the request
		// parameters.
		gameApi.AddParam ("code", WWW.EscapeURL (code));
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

		// A transport or API error shows a generic warning and returns control to the user.
		if (CommonController.ApiError (0, gameApi))
		{
			WarningAction.Create ("通信エラー", "通信に失敗しました", 8000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}
		JsonObject result = StringToJsonObject (gameApi.isError, ref gameApi.result);
		if (!result.GetBool ("status")) 
		{
			// A false status goes to FatalError instead of a dismissible warning.
			CommonController.FatalError (5000, gameApi);
			yield break;
		}
		if (result.GetBool ("maintenance"))
		{
			MaintenaceError(0);
			yield break;
		}

		// The ended-campaign check comes before the validity check, so a code for an ended
		// campaign gets the ended message.
		if (result.GetBool("campaign_end"))
		{
			WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。終了済みのキャンペーンです。", 8000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		if (!result.GetBool("check_code"))
		{
			WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。使用できないコードです。", 8000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		if (result.GetBool("already"))
		{
			WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。すでに適用済みのキャンペーンです。", 8000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		if (!result.GetBool("recieved"))
		{
			WarningAction.Create("キャンペーンコード", "受け取りに失敗しました。コードをお確かめください。", 8000);
			GameCore.instance.ActiveClick(true);
			yield break;
		}

		// User data is applied only after every failure flag has been ruled out.
		GameValue.SetDataForUser(result);
		yield return null;

		WarningAction.Create ("キャンペーンコード", "特典を受け取りました！", 8000);
		GameCore.instance.ActiveClick(true);
	}
}
