using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Developer test screens; each one shows its page behind a fade, and the API actions call the
/// debug scenes on the server.
/// </summary>
public class DebugController : CommonController
{
	// エフェクトエディタ表示.
	public IEnumerator EffectEdit()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));

		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;
		
		// 画面更新処理 .
		DebugEffectEditAction.Create(GameCore.instance.Main, 1);

		// waiting for process
		yield return null;
		
		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// クリック有効
		GameCore.instance.ActiveClick(true);
	}

	// サウンドプレイ表示.
	public IEnumerator PlaySound()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		
		// 表示更新
		GameCore.instance.Refresh(false);
		
		// waiting for process
		yield return null;
		
		// 画面更新処理 .
		DebugPlaySoundAction.Create(GameCore.instance.Main, 1);
		
		// waiting for process
		yield return null;
		
		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	// ユニットエディタ表示.
	public IEnumerator UnitEdit()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);
		
		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(90));
		
		// 表示更新
		GameCore.instance.Refresh(false);
		
		// waiting for process
		yield return null;
		
		// 画面更新処理 .
		DebugUnitEditAction.Create(GameCore.instance.Main, 1);
		
		// waiting for process
		yield return null;
		
		// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// クリック有効
		GameCore.instance.ActiveClick(true);
	}
	
	// ユニットエディタ実行.
	public IEnumerator ExecuteUnitEdit(
		int id,
		int w,
		int h,
		int x,
		int y
		)
	{
		// クリック無効
		GameCore.instance.ActiveClick (false);

		// 強制バトルデータ初期化
		BaseGameBattle.BattleDataRefresh ();

		// API GET . 
		GameApi gameApi = new GameApi ();
		
		// パラメーターを追加.  
		gameApi.AddParam ("scene", "debug/edit_unit");
		// The width, height and position values go to the server unchanged; the reply carries
		// master data, which is why SetDataForMaster is used and not user data.
		gameApi.AddParam ("game_key", GameValue.gameKey);
		gameApi.AddParam ("id", id);
		gameApi.AddParam ("width", w);
		gameApi.AddParam ("height", h);
		gameApi.AddParam ("x", x);
		gameApi.AddParam ("y", y);

		// API通信
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));
		
		// エラー && メンテナンス処理
		if (gameApi.isError) {
		
			// ワーニングエラー
			this.ApiError(gameApi.result);
						
			// エラー
			yield break;
		}
		
		// 変換
		JsonObject result = StringToJsonObject (gameApi.isError, ref gameApi.result);
		
		//--------------------------------------------------
		// エラーの場合
		if (!result.GetBool ("status")) {
			
			// ワーニングエラー
			this.ApiError(gameApi.result);
						
			// エラー
			yield break;
		}

		//--------------------------------------------------
		// マスターデータ設定
		GameValue.SetDataForMaster (result);

		// 変更
		DebugUnitEditAction.instance.Reset ();
		// Reset comes before UpdateUI so the edit screen is rebuilt from the master data that was
		// just applied.
		DebugUnitEditAction.instance.UpdateUI ();

		// waiting for process
		yield return null;
		
		// クリック有効
		GameCore.instance.ActiveClick (true);

	}

	// ガチャ実行.
	public IEnumerator Gacha()
	{
		// クリック無効
		GameCore.instance.ActiveClick (false);

		// 強制バトルデータ初期化
		BaseGameBattle.BattleDataRefresh ();

		// API GET . 
		GameApi gameApi = new GameApi ();
		
		// パラメーターを追加.  
		gameApi.AddParam ("scene", "gacha/debug_execute");
		// Battle data is cleared before the debug gacha so no stale battle state survives the user
		// data update.
		gameApi.AddParam ("game_key", GameValue.gameKey);

		// API通信
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));
		
		// エラー && メンテナンス処理
		if (gameApi.isError) {

			// ワーニングエラー
			this.ApiError(gameApi.result);
			
			// エラー
			yield break;
		}
		
		// 変換
		JsonObject result = StringToJsonObject (gameApi.isError, ref gameApi.result);
		
		//--------------------------------------------------
		// エラーの場合
		if (!result.GetBool ("status")) {

			// ワーニングエラー
			this.ApiError(gameApi.result);
	
			// エラー
			yield break;
		}
		
		//--------------------------------------------------
		// ユーザーデータ設定
		GameValue.SetDataForUser (result);
		
		// waiting for process
		yield return null;

		// クリック有効
		GameCore.instance.ActiveClick (true);
	}

	// マスターデータを取得 .
	public IEnumerator LoadMasterAnimation()
	{
		// クリック無効
		GameCore.instance.ActiveClick (false);

		// API GET . 
		GameApi gameApi = new GameApi ();
		
		// パラメーターを追加.  
		gameApi.AddParam ("scene", "admin/get_master_animation_list");
		// This reply is decrypted before it is parsed, unlike the edit and gacha debug calls,
		// which parse the raw result.
		gameApi.AddParam ("game_key", GameValue.gameKey);

		// API通信
		yield return StartCoroutine (ExecuteAndNowLoad (gameApi, true));

		// エラー && メンテナンス処理
		if (gameApi.isError) {
			
			// 通信エラー ワーニング表示 .
			CommonController.ThrowError(gameApi.result);

			// ありえないエラー
			CommonController.FatalError(0, gameApi);

			// waiting for process
			yield return null;

			// クリック有効
			GameCore.instance.ActiveClick (true);

			// エラー
			yield break;
		}
		
		// 変換
		JsonObject result = StringToJsonObject(gameApi.isError, CustomString.DecryptString(gameApi.result));

		//--------------------------------------------------
		// エラーの場合
		if (!result.GetBool ("status")) {

			// 通信エラー ワーニング表示 .
			CommonController.WarningError(0, gameApi);

			// waiting for process
			yield return null;

			// クリック有効
			GameCore.instance.ActiveClick (true);

			// エラー
			yield break;
		}

		// マスターデータを設定.
		GameValue.SetDataForMaster(result);
		// waiting for process
		yield return null;

		// クリック有効
		GameCore.instance.ActiveClick (true);
	}

	// クエストリザルト表示.
	public IEnumerator QuestResult()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;

		/// クエストリザルトロード
		GameObject obj = QuestResultAction.CreateForDebug(GameCore.instance.Main, 1);

		// 再生
		QuestResultAction questAct = obj.GetComponent<QuestResultAction>();
		// Play starts while the screen is still faded, so the result animation is already running
		// when the fade ends.
		questAct.Play();

		/// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// クリック有効
		GameCore.instance.ActiveClick(true);
		
		// Clicks are enabled here, whereas the gacha, compose and evolution previews leave clicks
		// to their own action after Play.
		yield return null;
		
	}

	// ガチャ実行.
	public IEnumerator GachaExecute()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;

		/// ガチャ実行ロード
		GameObject obj = GachaExecuteAction.CreateForDebug(GameCore.instance.Main, 1);

		// 再生
		GachaExecuteAction act = obj.GetComponent<GachaExecuteAction>();

		/// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// waiting for process
		yield return null;
		
		// プレイ
		act.Play();
	}

	// 合成実行.
	public IEnumerator ComposeExecute()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;

		/// 合成実行ロード
		GameObject obj = ComposeExecuteAction.CreateForDebug(GameCore.instance.Main, 1);

		// 再生
		ComposeExecuteAction act = obj.GetComponent<ComposeExecuteAction>();

		/// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// waiting for process
		yield return null;
		
		// プレイ
		act.Play();
	}

	// 進化実行.
	public IEnumerator EvolutionExecute()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// フェードスタート
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// 表示更新
		GameCore.instance.Refresh(false);

		// waiting for process
		yield return null;

		/// 進化実行ロード
		GameObject obj = EvolutionExecuteAction.CreateForDebug(GameCore.instance.Main, 1);

		// 再生
		EvolutionExecuteAction act = obj.GetComponent<EvolutionExecuteAction>();

		/// フェードエンド
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// waiting for process
		yield return null;
		
		// プレイ
		act.Play();
	}

	// チュートリアルを初期化 .
	public IEnumerator TutorialReset()
	{
		// クリック無効
		GameCore.instance.ActiveClick(false);

		// API GET . 
		GameApi gameApi = new GameApi();
		
		// パラメーターを追加.  
		gameApi.AddParam("scene", "debug/reset_tutorial");
		// Only the transport error is checked; the status field in the reply is never read, so the
		// success window shows whenever the request itself got through.
		gameApi.AddParam("game_key", GameValue.gameKey);
		
		// API通信
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));
		
		// エラー && メンテナンス処理
		if (gameApi.isError) {
			
			// 通信エラー ワーニング表示 .
			CommonController.ThrowError(gameApi.result);
			
			// ありえないエラー
			CommonController.FatalError(0, gameApi);
			
			// waiting for process
			yield return null;
			
			// クリック有効
			GameCore.instance.ActiveClick(true);
			
			// エラー
			yield break;
		}

		// WarningWindowレスポンス
		GameObject windiw = WarningAction.Create(GameCore.instance.Main, 50000);
		// The warning window is created first and then filled with its title and message through
		// UpdateUI.
		windiw.GetComponent<WarningAction>().UpdateUI("デバッグ", "チュートリアル初期化しました");

		// クリック有効
		GameCore.instance.ActiveClick(true);
		
	}
}
