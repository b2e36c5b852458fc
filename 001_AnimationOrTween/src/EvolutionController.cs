using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// コントローラー社(会社)ユニット進化
/// </summary>
public class EvolutionController : CommonController
{
 	// 進化(任意のオブジェクト)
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

		// 進化一覧作成処理 .
		EvolutionBasePageAction.Create(GameCore.instance.Main, 1);

		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		//--------------------------------------
		// １回目の確認
		if ( UserModel.myUser.isFirstForEvolution ) {
			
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
		
		/// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加.
		gameApi.AddParam("scene", "tutorial/first_access");
		// Same first-access request as the crystal screen, with type "evolution".
		gameApi.AddParam("game_key", GameValue.gameKey);
		// On a null result only the spinner is turned off; clicks stay locked while the error
		// handling takes over.
		gameApi.AddParam("type", "evolution");
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		// リクエストして通信中くるくる
		GameCore.instance.ActiveNowLoad(true, "通信中...");
		
		// メンテナンスエラーとステータスチェック付きJsonObject取得
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi);
		
		// 通信エラー
		if(result == null){
			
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
		TutorialFirstAccessAction.Create(1000, "unit_evolution");

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

	// 情報処理 .
	public IEnumerator Info()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;

		// 情報作成処理 .
		EvolutionInfoAction.Create(GameCore.instance.Main, 1);

		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	
	// 情報処理 .
	public IEnumerator ExtendInfo()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(200));

		// waiting for process
		yield return null;
		
		// 表示更新
		GameCore.instance.Refresh(false);
		
		// waiting for process
		yield return null;
		
		// 情報作成処理 .
		EvolutionExtendAction.Create(GameCore.instance.Main, 1);

		// waiting for process
		yield return null;

		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

	// ワーニング表示
	public IEnumerator Warning() {
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// waiting for process
		yield return null;

		// ワーニング表示
		WarningAction.Create("警告", "条件を満たしていません！", 220);
		
		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	// ワーニング表示
	public IEnumerator WarningExtend() {
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// waiting for process
		yield return null;
		
		// ワーニング表示
		WarningAction.Create("警告", "スキルが設定されていません！", 220);
		
		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	// 拡張進化確認 .
	public IEnumerator ConfirmExtend()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// waiting for process
		yield return null;

		// ワーニング表示
		WarningAction.CreateForEvolExtendConfirm();
		
		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

 	// 実行
	public IEnumerator Execute()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// user_unit_id取得
		UserUnitModel userUnit = UserUnitModel.Find( x => (x.id == GameValue.selectUserUnitId));

		/// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加.
		gameApi.AddParam("scene", "evolution/execute");
		// The unit is looked up once before the request; its masterUnitId picks the evolution row
		// and, after the reply, the animation's source unit.
		gameApi.AddParam("game_key", GameValue.gameKey);
		// If no evolution row matches the unit's masterUnitId, Find gives null and reading its id
		// throws before the request is sent.
		gameApi.AddParam("user_unit_id", GameValue.selectUserUnitId);
		// The evolution row is chosen from the unit's master id as it is before evolution.
		gameApi.AddParam("master_unit_evolution_id", MasterUnitEvolutionModel.Find( x => (x.masterUnitId == userUnit.masterUnitId)).id);
		
		// 素材分ループ.
		for (int i = 0; i < GameValue.selectList.Count; i++) {
		
			// 進化素材取得.
			int selectList = GameValue.selectList[i];
			// The numbered keys start at 0; for example, a three-item list sends
			// master_skill_id_0, _1 and _2.
			gameApi.AddParam("master_skill_id_" + i, selectList);
		}
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// メンテナンスエラーとステータスチェック付きJsonObject取得
		JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.EvolutionExecute);
		
		// リトライ
		if (result == null) {
			// On failure the screen is not faded and no animation plays; the retry status is
			// EvolutionExecute.
			yield break;
		}
		
		// waiting for process
		yield return null;
		
		//------------
		// UserStatusを設定
		GameValue.SetDataForUser(result);
		
		// waiting for process
		yield return null;
		
		//-----------------
		// apiデータ初期化
		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

		// waiting for process
		yield return null;

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;
		
		//-----------
		// UserUnit取得
		UserUnitModel evoUserUnit = UserUnitModel.Find( x => (x.id == GameValue.selectUserUnitId));
		
		/// 実行画面描画
		GameObject obj = EvolutionExecuteAction.Create(GameCore.instance.Main, 1, userUnit.masterUnitId, evoUserUnit);
		// The unit is looked up again after JunctionForUser, so the animation gets the evolved
		// data while the old master id serves as its starting form.
		EvolutionExecuteAction act = obj.GetComponent<EvolutionExecuteAction>();
		
		/// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// waiting for process
		yield return null;

		// 実行
		act.Play();
	}
}
