/*
 * Sends a "game/download" request and stops on a transport error or a false "status", leaving
 * clicks disabled. Otherwise it decrypts and parses the reply, stores it as master data and
 * records its "url" as the download address. If a new download is needed, it opens a download
 * window that calls back into MasterData; if not, it starts MasterData at once.
 */
using UnityEngine;


using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コントローラー社(会社)ダウンロード
/// </summary>
public partial class DownloadController : CommonController
{
 	// 通信.
	public IEnumerator Execute()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// API GET . 
		GameApi gameApi = new GameApi();
		gameApi.AddParam ("scene", "game/download");
		gameApi.AddParam ("game_key", GameValue.gameKey);

		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		// エラー && メンテナンス処理
		if (gameApi.isError) {
			
			// 通信エラー ワーニング表示 .
			CommonController.ThrowError(gameApi.result);
			
			// ありえないエラー
			CommonController.FatalError(0, gameApi);
			
			// エラー
			yield break;
		}
		
		// 変換
		JsonObject result = StringToJsonObject(gameApi.isError, CustomString.DecryptString(gameApi.result));
		
		// エラーの場合
		if (!result.GetBool ("status")) {
			
			// ワーニングエラー
			CommonController.WarningError(0, gameApi);
			
			// エラー
			yield break;
		}

		// api バージョン　新規かどうかのチェック
		GameValue.SetDataForMaster(result);
		// Keeps the whole parsed reply as well.
		GameValue.masterData = result;

		//--------------------------------------
		// 次へ URLチェック
		GameDefine.DlUrl = result.GetString("url");

		// 新規チェック
		if ( MasterDownloadModel.CheckNewDownload() ) {

			// ダウンロードwindow表示
			GameObject obj = NetworkDownloadAction.Create(GameCore.instance.Front, 350);
			// The callback goes to the DownloadController that GameCore loads, and it is set
			// before Play runs on the next line.
			obj.GetComponent<NetworkDownloadAction>().callbackScene = (NetworkDownloadAction.Callback)GameCore.instance.LoadC<DownloadController>().MasterData;
			obj.GetComponent<NetworkDownloadAction>().Play();
	
		} else {

			// マスターデータを更新チェック .
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DownloadController>().MasterData());
		}
	}
}
