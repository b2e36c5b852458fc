/*
 * Runs the skill inheritance screens: the base page, the material and explanation pages, warnings,
 * the inheritance confirmation and request, and a skill detail window. On the first visit to the
 * base page, Base hands off to First. First reports first access to the server and then waits for
 * TutorialFarst to open the tutorial window, and click control passes along this chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// スキル.
/// </summary>
public class SkillController : CommonController
{
	/// <summary>
	/// スキルベース画面
	/// </summary>
	/// <returns>The base.</returns>
	public IEnumerator Base()
	{
		GameCore.instance.ActiveClick(false);
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// 画面ロード
		SkillBasePageAction.Create(GameCore.instance.Main, 1);
		
		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// 初回フラグが立っている場合
		if (UserModel.myUser.isFirstForExtend)
		{
			// First is started without waiting, so Base ends here with clicks still blocked. On
			// success, TutorialFarst enables them again.
			StartCoroutine(First());
		}
		else
		{
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// 初回チュートリアル
	/// </summary>
	/// <returns>The first.</returns>
	public IEnumerator First()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 初回チュートリアル終了通知
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "tutorial/first_access");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("type", "extend"); // スキル画面
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		// The loading overlay is turned on again after the request and stays up until the tutorial
		// window has been created. It is switched off on the failure path and at the end.
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		
		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// Failure hides the overlay; the check has already released clicks.
			GameCore.instance.ActiveNowLoad(false, "通信中...");
			yield break;
		}
		
		yield return null;
		
		// ユーザー情報更新
		GameValue.SetDataForUser(data);
		
		yield return null;
		
		// TutorialFarst runs on GameCore and is waited for. It enables clicks while the overlay is
		// still showing, and the overlay is hidden only afterwards.
		yield return GameCore.instance.StartCoroutine(TutorialFarst());
		
		GameCore.instance.ActiveNowLoad(false, "通信中...");
	}
	
	/// <summary>
	/// チュートリアルファースト用
	/// </summary>
	/// <returns>The tutorial farst.</returns>
	public IEnumerator TutorialFarst()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		TutorialFirstAccessAction.Create(1000, "unit_skill");
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// スキル継承タグ画面
	/// </summary>
	/// <returns>The material.</returns>
	public IEnumerator Material()
	{
		GameCore.instance.ActiveClick(false);
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// 画面ロード
		SkillMaterialPageAction.Create(GameCore.instance.Main, 1);
		
		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// スキル継承説明画面
	/// </summary>
	/// <returns>The extend info.</returns>
	public IEnumerator ExtendInfo()
	{
		GameCore.instance.ActiveClick(false);
		
		// フェード開始
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// イメージ更新
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// 画面ロード
		SkillExtendInfoAction.Create(GameCore.instance.Main, 1);
		
		// フェード終了
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ゴールド不足警告
	/// </summary>
	/// <returns>The warning extend gold.</returns>
	public IEnumerator WarningExtendGold()
	{
		// The two warning coroutines only show a fixed message; they send no request.
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 警告
		WarningAction.Create("警告", "所持ゴールドが足りません！", 220);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// リスト選択警告
	/// </summary>
	/// <returns>The warning extend.</returns>
	public IEnumerator WarningExtend()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 警告
		WarningAction.Create("警告", "スキルが設定されていません！", 220);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// 継承
	/// </summary>
	/// <returns>The confirm extend.</returns>
	public IEnumerator ConfirmExtend()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// 警告
		WarningAction.CreateForSkillExtendConfirm();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// 継承実行
	/// </summary>
	/// <returns>The execute extend.</returns>
	public IEnumerator ExecuteExtend()
	{
		GameCore.instance.ActiveClick(false);
		
		// スキル継承
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "skill/extend");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// Sends the selected unit and material from GameValue, then one master_skill_id_N per
		// entry of GameValue.selectList. Example: a list of 10 and 20 adds master_skill_id_0 = 10
		// and master_skill_id_1 = 20, and an empty list adds none.
		gameApi.AddParam("user_unit_id", GameValue.selectUserUnitId);
		gameApi.AddParam("material_id", GameValue.selectMaterial);
		
		// 選択したスキルIDをパラメータに格納
		for(int i = 0 ; i < GameValue.selectList.Count ; i++)
		{
			gameApi.AddParam("master_skill_id_" + i, GameValue.selectList[i]);
		}
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		// エラー判定
		JsonObject data = CheckErrorStatusAndMaintenance(gameApi, 0);
		if (data == null)
		{
			// メンテじゃない場合
			if (!GameApi.isMaintenance)
			{
				WarningAction.CreateSingle("通信エラー", "スキル継承に失敗しました", "閉じる", 10000);
			}
			yield break;
		}
		
		// データを格納
		GameValue.SetDataForUser(data);
		
		yield return null;
		
		// 警告
		WarningAction.CreateForSkillExtendComplete();
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
	}
	
	/// <summary>
	/// スキル詳細
	/// </summary>
	/// <returns>The window for unit detail.</returns>
	public IEnumerator WindowForUnitDetail(MasterSkillModel masterSkill)
	{
		GameCore.instance.ActiveClick(false);
		
		GameObject main = SkillWindowAction.Create(GameCore.instance.Main, 1205, masterSkill);
		
		// The window stays inactive while UpdateUI fills it a frame after creation and is
		// activated a frame later, so it first appears with its data already in place.
		main.SetActive (false);
		
		yield return null;
		
		//データを更新する
		main.GetComponent<SkillWindowAction>().UpdateUI();
		
		yield return null;
		
		main.SetActive (true);
		
		GameCore.instance.ActiveClick(true);
	}
}
