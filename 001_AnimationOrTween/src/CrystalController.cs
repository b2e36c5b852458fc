using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コントローラー社(会社)クリスタル
/// </summary>
public class CrystalController : CommonController
{
	/// <summary>
	/// インフォ表示
	/// </summary>
	public IEnumerator Info(UserUnitModel userUnit)
	{

		// クリック無効
		GameCore.instance.ActiveClick(false);
	
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(20000));

		//CrystalInfoロード
		CrystalInfoAction.Create(GameCore.instance.Main, 2500, userUnit);

		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

	// CrystalInfoを閉じる .
	public IEnumerator Close()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
	
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(20000));
	
		// scene を 変更
		Object.Destroy(CrystalInfoAction.instance.gameObject);
		
		// ユニット詳細画面更新処理
		UserUnitDetailAction.instance.UpdateUI();

		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// クリック有効
		GameCore.instance.ActiveClick(true);

	}

	// クリスタリウム（クリスタルベース）ページ を表示する .
	public IEnumerator Base()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
	
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// 表示更新
		GameCore.instance.Refresh(false);

		//--------------------------------------
		yield return null;

		// 作成処理 .
		CrystalBasePageAction.Create(GameCore.instance.Main, 1);

		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		//--------------------------------------
		// １回目の確認
		if ( UserModel.myUser.isFirstForCrystal )
		{

			// コルーチン開始 .
			StartCoroutine(First());

		} else {

			// クリック有効
			GameCore.instance.ActiveClick(true);
		}
	}

	// ファーストアクセス.
	public IEnumerator First()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// waiting for process
		yield return null;

		// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加.
		gameApi.AddParam("scene", "tutorial/first_access");
		// The first-access call carries the game key and a type of "crystal", so the server
		// records the first visit to this screen only.
		gameApi.AddParam("game_key", GameValue.gameKey);
		// The evolution screen sends the same scene with type "evolution"; the type value is what
		// keeps the two first-visit flags apart.
		gameApi.AddParam("type", "crystal");
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// リクエストして通信中くるくる
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		
		// メンテナンスエラーとステータスチェック付きJsonObject取得
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi);
		
		// 通信エラー
		if (result == null) {
			
			// 通信中くるくる終了
			GameCore.instance.ActiveNowLoad(false, "通信中...");
			
			// エラー
			yield break;
		}
		
		// waiting for process
		yield return null;
		
		//------------
		// UserStatusを設定
		GameValue.SetDataForUser(result);
		
		// waiting for process
		yield return null;

		//------------
		// チュートリアル
		yield return GameCore.instance.StartCoroutine(TutorialFarst());

		//------------
		// 通信中くるくる終了
		GameCore.instance.ActiveNowLoad(false, "通信中...");
		
	}

	// チュートリアル.
	public IEnumerator TutorialFarst()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// waiting for process
		yield return null;
		
		// チュートリアル作成.
		TutorialFirstAccessAction.Create(1000, "unit_crystal");

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

	// クリスタル化確認 .
	public IEnumerator Confirm(UserUnitModel userUnit = null)
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// 中心画面描画
		CrystalConfirmAction.Create(GameCore.instance.Main, 200, userUnit);

		// waiting for process
		yield return null;

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

	// クリスタル化実行 .
	public IEnumerator Execute(UserUnitModel userUnit = null)
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加.
		gameApi.AddParam("scene", "trans/execute");
		// Crystallizing the unit is a server-side change, so the screen list is reset and reloaded
		// only after the user data from the reply is applied.
		gameApi.AddParam("game_key", GameValue.gameKey);
		// userUnit defaults to null but is read here with no check, so callers must always pass a
		// unit.
		gameApi.AddParam("user_unit_id", userUnit.id );
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// 再帰用に保存
		GameRetry.userUnit = userUnit;
		
		// メンテナンスエラーとステータスチェック付きJsonObject取得
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.CrystalExecute);
		
		// リトライ
		if (result == null) {
			// A null result means the error or maintenance handling has taken over, and GameRetry
			// already holds the unit so the retry can resend the same request; clicks stay locked
			// here.
			yield break;
		}
		
		// waiting for process
		yield return null;
		
		//------------
		// UserStatusを設定
		GameValue.SetDataForUser(result);
		
		// waiting for process
		yield return null;

		//----------------------------------------------------
		// リセット
		CrystalBasePageAction.instance.Reset();

		// base更新
		CrystalBasePageAction.instance.UpdateNowPageList ();
		// waiting for process
		yield return null;

		// ワーニング表示
		WarningAction.Create("クリスタル化完了", "クリスタル化が完了しました！", 30000);

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	// クリスタル装備実行 .
	public IEnumerator Equip(UserUnitModel userUnit, int crystal)
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加.
		gameApi.AddParam("scene", "unit/crystal");
		// The equip request sends the unit id and the crystal value; a crystal of zero or less is
		// reported as removing the crystal.
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("user_unit_id", userUnit.id );
		gameApi.AddParam("crystal", crystal );
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// 再帰用に保存
		GameRetry.userUnit = userUnit;
		// Both the unit and the crystal are saved before the result is checked, so a retry with
		// CrystalEquip rebuilds exactly this request.
		GameRetry.crystal = crystal;
		
		// メンテナンスエラーとステータスチェック付きJsonObject取得
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.CrystalEquip);
		
		// リトライ
		if (result == null) {
			// On failure the local unit keeps its old crystal, because the crystal is only updated
			// after a successful reply.
			yield break;
		}
		
		// waiting for process
		yield return null;
		
		//------------
		// UserStatusを設定
		GameValue.SetDataForUser(result);

		// クリスタル更新
		userUnit.crystal = crystal;
		// ステータスを再ロード.
		userUnit.ReloadStatus();
		
		// スキル.
		userUnit.ReloadSkillStatus();
		
		// waiting for process
		yield return null;

		//----------------------------------------------------
		// リセット
		CrystalInfoAction.instance.UpdateUI ();

		// waiting for process
		yield return null;

		// ワーニング表示
		WarningAction.Create(
			"クリスタル装備完了", 
			crystal <= 0 ? "外しました" : "装備しました", 
			40000);

			// waiting for process
			yield return null;

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

}
