/*
 * Drives the title flow. Confirm clears the main area and shows a confirmation panel. Title calls
 * the startup API, reads plugin and Facebook flags from its comma-separated reply, starts the
 * plugin when flagged, then fades in the title screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メイン.
/// </summary>
public class MainController : CommonController
{
	/// <summary>
	/// タイトルで二度押ししてね
	/// </summary>
	/// <returns>The confirm.</returns>
	public IEnumerator Confirm()
	{
		GameCore.instance.ActiveClick(false);
		
		// メインの子（前の画面）を全て削除
		CustomGameObject.AllClearChild(GameCore.instance.Main);
		
		yield return null;
		
		// 確認 2重押し確認用のページ.
		GameObject confirm = GameView.CreatePanel("Title/TitleConfirm", GameCore.instance.Main, 1);
		
		confirm.GetComponent<TitleConfirmAction>().Init();
		
		yield return null;
		
		// Clicks are enabled before Execute, and Init ran a frame earlier, so the panel is always
		// initialized before Execute.
		GameCore.instance.ActiveClick(true);
		
		// タイトル通信 （ここでタイトルが始まる^）
		confirm.GetComponent<TitleConfirmAction>().Execute();
	}

	/// <summary>
	/// タイトル.
	/// </summary>
	/// <returns>The title.</returns>
	public IEnumerator Title()
	{
		GameCore.instance.ActiveClick(false);
		
		// プラグイン利用フラグ.
		bool isPlugin = false;

		// Facebook利用フラグ.
		bool isFacebook = false;

		// 起動API叩いて、プラグインをdllリンクを行うかどうかを判定
		GameApi api = new GameApi();
		api.AddParam ("scene", "wake/start");
		StartCoroutine(api.Execute()); 
		GameCore.instance.ActiveNowLoad(true, "通信中...");

		// Polls isDone each frame instead of yielding the request, so the loading overlay shown
		// above stays up while the request runs.
		while (!api.isDone)
		{
			yield return null;
		}

		GameCore.instance.ActiveNowLoad(false, "通信中...");

		// なんかしらのサーバーエラー.
		if (api.isError)
		{
			// On a server error clicks are re-enabled, the retry state is set to WakeStart, and a
			// retry window opens with an empty message. No plugin or title work happens.
			GameCore.instance.ActiveClick(true);
			
			// リトライ情報更新
			GameRetry.retryStatus = GameRetry.RetryStatus.WakeStart;
			
			// リトライ
			string message = string.Empty;
			RetryWindowAction.Create(7000, message);
			
			yield break;
		}
		
		// プラグイン連携使うかどうか
		int ver = 0;
		string[]parse = api.result.Split(',');
		int index = 0;	

		// 4.0固定
		index = 1;
		// Field 1 of the reply sets the plugin flag. When there are more than two fields, field 2
		// only has to parse as an integer to turn Facebook on. Example: reply "0,2,0" gives ver 2,
		// so isPlugin is true, and field 2 parses, so isFacebook is true. Reply "0,3" gives
		// isPlugin false and, having only two fields, isFacebook true.
		if (parse.Length > index && index > -1 && int.TryParse(parse[index], out ver))
		{
			isPlugin = ver == 1 || ver == 2;
		}
		else
		{
			isPlugin = false;
		}

		// フェイスブックフラグ
		if (parse.Length > 2)
		{
			if (parse.Length > index && index > -1 && int.TryParse(parse[2], out ver))
			{
				isFacebook = true;
			}
			else
			{
				isFacebook = false;
			}
		}
		else
		{
			// まだAPIから取ってきてないので、一旦
			isFacebook = true;
		}

		// プラグイン利用.
		if (isPlugin)
		{
			// Facebook機能利用してる場合
			if (isFacebook)
			{
				// 初期化.
				GamePlugin.InitForFacebook();
			}

			GamePlugin.StartPt();
		}
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// タイトル
		GameObject title = TitleAction.Create(GameCore.instance.Main, 1);
		
		// Bodyを処理するタイミングがわからないので、ここで第二処理として実行（ここでsceneの判定しているから、bodyより先に処理されるとズレるの対策）
		title.GetComponent<TitleAction>().UpdateUI();
		
		yield return null;
		
		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);

		GameCore.instance.PlayBGM (14);
	}
}
