/*
 * Runs the mail screens as Unity coroutines: listing, opening, receiving a present, single and
 * bulk deletion, bulk receiving, reloading and sending. Each server action blocks clicks and
 * builds a GameApi request with a scene and GameValue.gameKey. It then waits on ExecuteAndNowLoad
 * and treats a null from CheckErrorStatusAndMaintenance as failure, showing an error dialog only
 * outside maintenance. On success the response goes to GameValue.SetDataForUser, local
 * UserMailModel entries are changed or removed, and the open MailListAction and MailWindowAction
 * instances redraw. Delete and DeleteOnly take their target from the open mail window, and
 * MultiReward ends by running MultiDelete without its dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// メール.
/// </summary>
public class MailController : CommonController
{
	/// <summary>
	/// 一覧表示
	/// </summary>
	/// <returns>The list.</returns>
	public IEnumerator List() 
	{
		// Blocks clicks before the fade; the last line of the method enables them again once the
		// list has faded in.
		GameCore.instance.ActiveClick(false);

		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// イメージ更新
		GameCore.instance.Refresh(false);

		// メール更新
		yield return ReloadOnly();

		// ReloadOnly is yielded as a nested iterator, so the list screen below is built only after
		// its request has finished and, on success, its response has been stored. If the reload
		// fails, the list is still built from the data already held.
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);

		// 画面ロード
		MailListAction.Create(GameCore.instance.Main, 1);

		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// メール開封
	/// </summary>
	/// <returns>The open mail.</returns>
	public IEnumerator OpenMail(UserMailModel userMail)
	{
		GameCore.instance.ActiveClick(false);
		
		// Waits one frame after blocking clicks, and again after ExecuteOpen, before the list and
		// the window are touched.
		yield return null;	
		
		// メール開封
		userMail.ExecuteOpen();

		yield return null;

		// 一覧更新
		MailListAction.instance.UpdateUI();
		
		//ウィンドウ表示
		MailWindowAction.Create(GameCore.instance.Main, 300, userMail);
		
		GameCore.instance.ActiveClick(true);
		
		yield return null;
	}

	/// <summary>
	/// プレゼント受領
	/// </summary>
	/// <returns>The present.</returns>
	/// <param name="userMail">User mail.</param>
	public IEnumerator Present(UserMailModel userMail)
	{
		// Asks the server to pay out the reward of one mail, identified by its id. On success it
		// marks that mail received locally instead of reloading the list.
		GameCore.instance.ActiveClick(false);

		// 受領
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/open_reward");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_mail_id", userMail.id);

		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		// Null means the request failed, and the method then ends without touching the mail model
		// or either screen.
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "プレゼントの受け取りに失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		// 警告
		WarningAction.CreateSingle ("プレゼント受取完了", "[FFFF00]" + userMail.gameReward.displayName + "[-]\n\nを受け取りました", "閉じる", 310);
		
		// 受取済みにする
		userMail.mailStatus = 1;
		// Both status fields are set to 1 so the two redraws below show the mail as received
		// without another request.
		userMail.tempStatus = 1;
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		// ウィンドウリロード
		MailWindowAction.instance.UpdateUI();
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 削除確認
	/// </summary>
	/// <returns>The delete confirm.</returns>
	public IEnumerator DeleteConfirm()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 警告
		WarningAction.CreateForMailDeleteConfirm();

		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <returns>The delete.</returns>
	public IEnumerator Delete()
	{
		// The mail to delete is read from the open window, so MailWindowAction.instance must
		// exist. On success the model is removed from UserMailModel, the list redraws, and that
		// window is closed.
		UserMailModel userMail = MailWindowAction.instance.userMail;
		
		GameCore.instance.ActiveClick(false);
		
		// 削除
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/delete_one");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_mail_id", userMail.id);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "プレゼントの削除に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		// モデルを外す
		UserMailModel.Remove(userMail);
		
		// 警告
		WarningAction.Create("プレゼント削除", "プレゼントを削除しました", 310);
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		// ウィンドウを閉じる
		MailWindowAction.instance.ActionClose();
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 削除
	/// </summary>
	/// <returns>The delete only.</returns>
	public IEnumerator DeleteOnly()
	{
		// Sends the same delete_one request as Delete, but on success it only removes the model
		// and redraws the list. No dialog is shown, the mail window stays open, and a failure
		// shows no error dialog either.
		UserMailModel userMail = MailWindowAction.instance.userMail;
		
		GameCore.instance.ActiveClick(false);
		
		// 削除
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/delete_one");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_mail_id", userMail.id);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// A failure exits silently; the check has already re-enabled clicks.
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		// モデルを外す
		UserMailModel.Remove(userMail);
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 一括削除確認
	/// </summary>
	/// <returns>The delete confirm.</returns>
	public IEnumerator MultiDeleteConfirm()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 警告
		WarningAction.CreateForMailMultiDeleteConfirm();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 一括削除
	/// </summary>
	/// <returns>The delete.</returns>
	public IEnumerator MultiDelete(bool showWarning = true)
	{
		GameCore.instance.ActiveClick(false);
		
		// 削除
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/bulk_delete");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// The server chooses which mails to delete from these values. The client removes only the
		// ids returned in user_mail_id_list, so mails the server kept stay in the local list.
		gameApi.AddParam("type", 3);
		gameApi.AddParam("mail_status", 1);
		gameApi.AddParam("temp_status", 1);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "メール一括削除に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);	
		
		// 一括受け取り成功リスト	
		List<int> successList = data.GetListToInt("user_mail_id_list");
		
		// 成功したIDをループ
		foreach(var id in successList)
		{ 
			// モデルを外す
			UserMailModel.RemoveAtId(id);		
		}
		
		// MultiReward passes false so that only its own reward dialog appears. Example: a response
		// listing ids 5 and 8 removes both models and, with the dialog on, reports a count of 2.
		if (showWarning)
		{
			// 警告
			WarningAction.Create("メール一括削除", 
			                     "メールを一括削除しました\n\n" +
			                     "成立件数：" + successList.Count + "件", 310);
		}
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 一括受領
	/// </summary>
	/// <returns>The reward.</returns>
	public IEnumerator MultiReward()
	{
		// Sends a bulk receive request without any mail ids, so the server decides which mails it
		// covers. Each returned success id is then looked up locally, marked with tempStatus 1,
		// and its reward is collected for display before received mails are deleted through
		// MultiDelete(false).
		GameCore.instance.ActiveClick(false);
		
		// 受領
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/bulk_receive_mail_reward");
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "プレゼントの一括受け取りに失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);	
		
		// 一括受け取り成功リスト	
		List<int> successList = data.GetListToInt("success_user_mail_id_list");
		
		// 一括受け取り失敗リスト	
		List<int> failureList = data.GetListToInt("failure_user_mail_id_list");
		
		// 払い出し報酬リスト
		List<GameRewardModel> payoutRewardList = new List<GameRewardModel>();
		
		// 成功したIDをループ
		foreach(int id in successList)
		{ 
			// モデル取得
			UserMailModel userMail = UserMailModel.Find(x => x.id == id);
			
			// Ids with no local model are skipped but still counted in successList.Count. Mails
			// without a gameReward are marked received but add nothing to the display list.
			if (userMail != null)
			{
				// 受取済みにする
				userMail.tempStatus = 1;
				
				// ゲーム報酬
				GameRewardModel reward = userMail.gameReward;
				if (reward != null)
				{
					// お知らせするためにリストに追加
					payoutRewardList.Add(reward);
				}
			}			
		}
		
		// The summary with counts appears only when no reward was collected. Example: success ids
		// 1 and 2 plus failure id 3, where only mail 1 has a reward, give a payout list of one.
		// The reward list window then appears, and the counts 2 and 1 are not shown.
		if (payoutRewardList.Count <= 0)
		{
			// 警告（お知らせするものが無い場合）
			WarningAction.CreateSingle(
				"プレゼント一括受取", 
				"プレゼントを一括受取しました\n\n" +
				"成立件数：" + successList.Count + "件\n" + 
				"失敗件数：" + failureList.Count + "件", "閉じる", 330);
		}
		else
		{
			// お知らせウィンドウ
			WarningAction.CreateRewardList("プレゼント一括受取", payoutRewardList);
		}
		
		// 受け取りメールを一括削除
		yield return MultiDelete(false);
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		// These lines run even when the nested MultiDelete ends early on failure, because its
		// yield break ends only that iterator. After a successful MultiDelete the list is redrawn
		// a second time.
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// リロード
	/// </summary>
	/// <returns>The reload.</returns>
	public IEnumerator Reload()
	{
		// Unlike ReloadOnly, this version reports both failure and success in dialogs and redraws
		// the list.
		GameCore.instance.ActiveClick(false);
		
		// 通信
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/reload");
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "メールの更新に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		// 警告
		WarningAction.Create("メール更新", "メールを更新しました", 320);
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// リロード (サイレント)
	/// </summary>
	/// <returns>The reload only.</returns>
	public IEnumerator ReloadOnly()
	{
		// Silent reload used by List: it stores the response but shows no dialog and redraws
		// nothing, leaving the caller to build the screen.
		GameCore.instance.ActiveClick(false);
		
		// 通信
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/reload");
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// ダメでも何もしない.
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 送信
	/// </summary>
	/// <returns>The send.</returns>
	public IEnumerator Send(int user_id, string text)
	{
		GameCore.instance.ActiveClick(false);
		
		// プレゼント
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/send");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("text", WWW.EscapeURL(text));
		gameApi.AddParam("to_user_id", user_id);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "送信に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		// 成功
		WarningAction.Create("送信完了", "メールを送りました！", 3500);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 一括報酬受け取りと削除 (受取済みと完売で)
	/// </summary>
	/// <returns>The reward and delete.</returns>
	public IEnumerator MultiRewardAndDelete()
	{
		// Receives rewards and deletes mails in a single request, so unlike MultiReward it makes
		// no second MultiDelete call. The same response is passed to GameData.JunctionForUser and
		// waited on before the list redraws.
		GameCore.instance.ActiveClick(false);
		
		// 受領
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "mail/receive_mail_reward_and_delete_mail");
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "プレゼントの一括受け取りに失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);	
		
		// 一括受け取り成功リスト	
		List<int> successList = data.GetListToInt("success_user_mail_id_list");
		
		// 一括受け取り失敗リスト	
		List<int> failureList = data.GetListToInt("failure_user_mail_id_list");
		
		// 払い出し報酬リスト
		List<GameRewardModel> payoutRewardList = new List<GameRewardModel>();
		
		// 成功したIDをループ
		foreach(int id in successList)
		{ 
			// モデル取得
			UserMailModel userMail = UserMailModel.Find(x => x.id == id);
			
			if (userMail != null)
			{
				// 受取済みにする
				userMail.tempStatus = 1;
				
				// ゲーム報酬
				GameRewardModel reward = userMail.gameReward;
				if (reward != null)
				{
					// お知らせするためにリストに追加
					payoutRewardList.Add(reward);
				}
			}			
		}
		
		if (payoutRewardList.Count <= 0)
		{
			// 警告（お知らせするものが無い場合）
			WarningAction.CreateSingle(
				"プレゼント一括受取", 
				"プレゼントを一括受取しました\n\n" +
				"成立件数：" + successList.Count + "件\n" + 
				"失敗件数：" + failureList.Count + "件", "閉じる", 330);
		}
		else
		{
			// お知らせウィンドウ
			WarningAction.CreateRewardList("プレゼント一括受取", payoutRewardList);
		}
		
		// 更新
		yield return GameData.JunctionForUser(data);
		
		// 一覧リロード
		MailListAction.instance.UpdateUI();
		
		GameCore.instance.ActiveClick(true);
	}
}
