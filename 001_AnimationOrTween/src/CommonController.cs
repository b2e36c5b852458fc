/*
 * Base class giving every controller shared server-call plumbing: running a GameApi request behind
 * a loading overlay, turning its result into a JsonObject and mapping failures to windows. A
 * transport error, a false "status" or a true "maintenance" each lead to their own handling, with
 * windows placed at a depth offset by addDepth. In both checkers, every failure path unlocks input
 * and sets GameApi.isResultError. The instance checker can offer a retry window; the static one
 * leaves transport-error messages to its callers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CommonController : MonoBehaviour {
	/// <summary>
	/// Sends the text to the server's debug/log scene without waiting for the reply, then unlocks
	/// input.
	/// </summary>
	protected void ApiError(string result){
		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "debug/log");
		gameApi.AddParam ("text", result);
		StartCoroutine (gameApi.Execute ());
		GameCore.instance.ActiveClick (true);
	}
	
	/// <summary>
	/// Static form of the log call. The request runs on GameCore because a static method has no
	/// coroutine host of its own.
	/// </summary>
	public static void ThrowError(string result){
		GameApi gameApi = new GameApi ();
		gameApi.AddParam ("scene", "debug/log");
		gameApi.AddParam ("text", result);
		GameCore.instance.StartCoroutine (gameApi.Execute ());
	}
	
	/// <summary>
	/// Creates the back-to-title window at 7000 + addDepth with an empty option text.
	/// </summary>
	public static void FatalError(int addDepth = 0, GameApi gameApi = null){
		WarningBackTitleAction.Create(7000 + addDepth, string.Empty);
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// Returns false when gameApi is null or has no error. Otherwise it logs the raw result to the
	/// server, shows the back-to-title window and returns true.
	/// </summary>
	public static bool ApiError(int addDepth = 0, GameApi gameApi = null){
		if(gameApi != null) {
			if(gameApi.isError) {
				Debug.Log ("gameApi.isError");
				ThrowError(gameApi.result);

				FatalError(addDepth, gameApi);
				GameCore.instance.ActiveClick(true);
				return true;
			}
		}
		return false;
	}

	protected static void WarningError(int addDepth = 0, GameApi gameApi = null){
		string optionStr = string.Empty;
		if(gameApi != null) {
			optionStr = gameApi.result;
		}
		
		WarningBackTitleAction.Create(7000 + addDepth, optionStr);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// With a retry status set, the status is stored in GameRetry.retryStatus and a retry window
	/// opens; with None, FatalError is used instead. Example: a set status with addDepth 3500 opens
	/// the retry window at depth 10500.
	/// </summary>
	protected void RertyError(GameRetry.RetryStatus retryStatus = GameRetry.RetryStatus.None, int addDepth = 0, GameApi gameApi = null){
		if(retryStatus != GameRetry.RetryStatus.None) {
			GameRetry.retryStatus = retryStatus;
			string optionStr = string.Empty;
			RetryWindowAction.Create(7000 + addDepth, optionStr);
		}else{
			FatalError(addDepth, gameApi);
		}
		
		GameCore.instance.ActiveClick(true);
	}

	protected static void MaintenaceError(int addDepth = 0){
		// Setting isMaintenance lets callers skip their own communication warning. Maintenance
		// windows sit at 8000 + addDepth, above the 7000 base of the other error windows.
		GameApi.isMaintenance = true;
		MaintenanceWindowAction.Create(GameCore.instance.Main, 8000 + addDepth);
		GameCore.instance.ActiveClick(true);
	}
	
	protected JsonObject CheckErrorStatusAndMaintenance(GameApi gameApi, GameRetry.RetryStatus status, int addDepth = 0){
		if(gameApi.isError) {
			Debug.Log ("gameApi.isError");
			GameApi.isResultError = true;
			RertyError(status, addDepth, gameApi);
			return null;
		}
		JsonObject json = StringToJsonObject(gameApi.isError, ref gameApi.result);
		// status is checked before maintenance, so a reply with status false and maintenance true
		// gets the fatal window.
		if(json.GetBool("status") == false){
			Debug.Log ("result.status");
			FatalError(addDepth, gameApi);
			GameCore.instance.ActiveClick(true);
			GameApi.isResultError = true;

			return null;
		}else if(json.GetBool("maintenance")){
			Debug.Log ("result.maintenance");
			MaintenaceError(addDepth);
			GameApi.isResultError = true;
			return null;
		}

		return json;
	}

	/// <summary>
	/// Static checker: a transport error only unlocks input and shows nothing, leaving the message
	/// to the caller. With decrypt set, the raw result goes through CustomString.DecryptString
	/// before parsing.
	/// </summary>
	public static JsonObject CheckErrorStatusAndMaintenance(GameApi gameApi, int addDepth = 0, bool decrypt = false){
		if(gameApi.isError) {
			GameCore.instance.ActiveClick(true);
			GameApi.isResultError = true;
			return null;
		}
		string result = gameApi.result;

		if(decrypt == true) {
			result = CustomString.DecryptString(result);
		}
		JsonObject json = StringToJsonObject(gameApi.isError, ref result);
		if(json.GetBool("status") == false){
			GameCore.instance.ActiveClick(true);
			GameApi.isResultError = true;

			return null;
		} else if(json.GetBool("maintenance")) {
			MaintenaceError(addDepth);
			GameCore.instance.ActiveClick(true);
			GameApi.isResultError = true;
			return null;
		}
		return json;
	}

	/// <summary>
	/// An errored request yields an empty JsonObject. GameData.EverySet is started on GameCore and
	/// not awaited, so it may still be running after the object is returned.
	/// </summary>
	public static JsonObject StringToJsonObject(bool isError, string result){
		JsonObject json;
		if(isError){
			json = new JsonObject();
		}else{
			json = new JsonObject(result);
		}
		GameCore.instance.StartCoroutine(GameData.EverySet(json));

		return json;
	}
	
	/// <summary>
	/// Same as the overload above; result is passed by ref but never assigned.
	/// </summary>
	public static JsonObject StringToJsonObject(bool isError, ref string result){
		JsonObject json;
		if(isError){
			json = new JsonObject();
		}else{
			json = new JsonObject(result);
		}
		GameCore.instance.StartCoroutine(GameData.EverySet(json));

		return json;
	}
	
	/// <summary>
	/// The overlay is hidden after every request. active only decides whether it shows during the
	/// call.
	/// </summary>
	public static IEnumerator ExecuteAndNowLoad(GameApi gameApi, bool active = true) {
		GameCore.instance.ActiveNowLoad(active, "通信中...");
		yield return GameCore.instance.StartCoroutine(gameApi.Execute());
		GameCore.instance.ActiveNowLoad(false, "通信中...");
	}
}
