/*
 * Handles party editing. Edit loads the edit page under a fade, and the two confirm methods open
 * add and remove windows. UpdateParty sends the chosen unit for a member slot of the party in
 * GameValue.selectParty, then refreshes the edit page if it is open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// パーティ.
/// </summary>
public class PartyController : CommonController{

	/// <summary>
	/// パーティー編成
	/// </summary>
	/// <returns>The edit.</returns>
	public IEnumerator Edit()
	{
		GameCore.instance.ActiveClick(false);
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// 画面ロード
		PartyEditPageListAction.Create(GameCore.instance.Main, 1);
		
		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 仲間にする
	/// </summary>
	/// <returns>The confirm.</returns>
	/// <param name="userUnit">User unit.</param>
	public IEnumerator Confirm(UserUnitModel userUnit)
	{
		// Only opens the confirmation window for the unit and returns after one frame; no request
		// is sent here.
		GameCore.instance.ActiveClick(false);
		
		// 警告
		PartyEditConfirmWindowAction.Create(GameCore.instance.Main, 200, userUnit);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// パーティに編成されているユニットを外す
	/// </summary>
	/// <returns>The remove confirm.</returns>
	/// <param name="userUnit">User unit.</param>
	public IEnumerator RemoveConfirm(UserUnitModel userUnit)
	{
		GameCore.instance.ActiveClick(false);
		
		//警告
		PartyRejectConfirmAction.Create(GameCore.instance.Main, 200, userUnit);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// パーティ更新
	/// </summary>
	/// <returns>The party.</returns>
	/// <param name="userUnit">User unit.</param>
	public IEnumerator UpdateParty(UserUnitModel userUnit, int selectMember)
	{
		GameCore.instance.ActiveClick(false);
		
		// 通信
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "unit/update_party");
		gameApi.AddParam("game_key", GameValue.gameKey);		
		gameApi.AddParam("number", GameValue.selectParty);
		gameApi.AddParam("member", selectMember);
		// When no unit is given, user_unit_id is sent as 0.
		gameApi.AddParam("user_unit_id", userUnit != null ? userUnit.id : 0);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "パーティーの更新に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		// パーティー編成画面を開いていたら
		if (PartyEditPageListAction.instance != null)
		{
			// データのみリロード
			PartyEditPageListAction.instance.UpdateParty();

			// Party data is reloaded first and the visible page one frame later, so the page list
			// draws from the updated party. If the edit page is closed, only the stored user data
			// changes.
			yield return null;
			
			// 表示のみリロード
			PartyEditPageListAction.instance.UpdateNowPageList();
		}
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);	
	}
}
