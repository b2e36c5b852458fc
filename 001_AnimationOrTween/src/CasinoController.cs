/*
 * Drives the casino screens as Unity coroutines: each screen entry disables clicks, fades out,
 * resets the page with Refresh(false), builds the screen, plays the casino BGM, fades in and
 * re-enables clicks. Server calls build a GameApi with a "scene" parameter and the game key, copy
 * the response into GameValue, then update the screen's action. Unfinished games resume by routing
 * on UserModel.myUser.casinoType and casinoStep. Poker runs begin, card change, result, and then
 * either a wait for the next bet or a double-up offer. Double-up runs begin, repeated High/Low
 * rounds, then end and a return to poker. After each nested call, the static GameApi.isResultError
 * is checked to stop the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CasinoController : CommonController
{
	/// <summary>
	/// BGM index passed to SoundManager.PlayBGM by every casino screen entry here; it is static, so
	/// one value is shared by all controller instances.
	/// </summary>
	public static int casinoBgm = 21;	//カジノBGM

	/// <summary>
	/// カジノのトップ画面
	/// </summary>
	public IEnumerator CasinoTop ()
	{
		// Clicks stay disabled through the fade, the rebuild and any resume routing, and are
		// re-enabled only after CasinoRoute finishes.
		GameCore.instance.ActiveClick(false);

		// フェードアウト
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		// Refresh(false) runs between fade-out and fade-in, so the page swap happens while the
		// screen is covered.
		GameCore.instance.Refresh(false);	//ゲームの基底ページに戻す
		yield return null;

		//カジノのトップ画面の作成
		GameObject obj = CasinoTopAction.Create(GameCore.instance.Main);
		// The screen action is kept so that resume handling can call UpdateInfo on it when it ends
		// an unfinished game.
		CasinoTopAction act = obj.GetComponent<CasinoTopAction> ();
		SoundManager.Instance.PlayBGM(casinoBgm);
		yield return null;

		// フェードイン
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd());

		// Yielding the enumerator nests CasinoRoute, so the line below runs only after routing
		// completes.
		yield return CasinoRoute(act);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// カジノのルート判定
	/// </summary>
	public IEnumerator CasinoRoute (CasinoTopAction act)
	{
		// casinoType and casinoStep come from the user model as last loaded from the server; they
		// decide whether a game is resumed here.
		int type = UserModel.myUser.casinoType;
		int step = UserModel.myUser.casinoStep;

		// Type 0 and any type other than 1 do nothing. With type 1, step 1 offers to resume poker,
		// step 6 offers to resume double-up, and any other step silently settles a pending game.
		switch (type)
		{
		case 0: break;
		case 1:
			if (step != 1 && step != 6)
			{
				yield return CasinoTopActionEnd(act);
			} 
			else if (step == 1)
			{
				// OK resumes the game through AcionCasinoPokerStart; NG settles it through
				// ActionCasinoEnd. The message says that declining consumes the chips already bet.
				WarningAction.CreateOkAndNg ("再開しますか？", "ポーカーを再開しますか？\n\n再開しない場合は賭けたチップが消費されます\n", AcionCasinoPokerStart, ActionCasinoEnd, 220);
			}
			else if (step == 6)
			{
				WarningAction.CreateOkAndNg ("再開しますか？", "ポーカーを再開しますか？\n\n再開しない場合は賭けたチップが消費されます\n", AcionCasinoHiLowStart, ActionCasinoEnd, 220);
			}
			break;
		}
		yield return null;
	}

	/// <summary>
	/// ポーカー トップ画面終了処理
	/// </summary>
	private IEnumerator CasinoTopActionEnd (CasinoTopAction act)
	{
		//再開データがある場合は終了処理を行う
		bool restartData = false;
		// A game counts as pending only when the casino action model exists and its step is
		// non-zero; CasinoPokerEnd applies the same test.
		UserCasinoActionModel casinoAct = UserModel.myUser.GetUserCasinoAction;
		if (casinoAct != null && casinoAct.step != 0)
		{
			restartData = true;
		}
		if (restartData)
		{
			// Only the top screen is passed, so the settlement refreshes the top screen's info and
			// skips the poker and double-up UI updates.
			yield return CasinoPokerEnd (null, null, act);
			// On a request error the chips-applied notice is not shown.
			if (GameApi.isResultError) yield break;

			WarningAction.CreateSingle ("確認", "\n前回のゲームが中断されたので\n中断時の確定分のチップを反映しました", "閉じる", 220);
		}
	}

	/// <summary>
	/// ポーカー再開スタート
	/// </summary>
	public void AcionCasinoPokerStart ()
	{
		// Started on GameCore rather than this controller; it rebuilds the poker screen and then
		// resumes at casinoStep 1.
		GameCore.instance.StartCoroutine (CasinoPoker (true));
	}

	/// <summary>
	/// ダブルアップ再開スタート
	/// </summary>
	public void AcionCasinoHiLowStart ()
	{
		// restart true skips double_up_begin, because the server already holds the double-up
		// state; the status is fetched instead.
		GameCore.instance.StartCoroutine (CasinoPokerToDoubleUp (true));
	}

	/// <summary>
	/// カジノ情報の終了処理
	/// </summary>
	public void ActionCasinoEnd ()
	{
		// All three screen arguments are null, so the server game is settled without updating any
		// UI.
		GameCore.instance.StartCoroutine (CasinoPokerEnd (null, null, null));
	}

	#region ポーカー

	/// <summary>
	/// ポーカー再開 ルート
	/// </summary>
	public IEnumerator CasinoRoutePoker (CasinoPokerAction pokerAct)
	{
		// Only step 1 has resume work. For any other step, clicks are just toggled off and back
		// on.
		GameCore.instance.ActiveClick(false);
		int step = UserModel.myUser.casinoStep;
		switch (step)
		{
		case 1:
			// The status call refreshes the user data and the hand before the cards are animated.
			yield return CasinoPokerGetStatus (pokerAct, null);
			if (GameApi.isResultError) yield break;

			// ReStart sends no card-change request; it only replays the deal animation for the
			// hand fetched above and then asks which cards to keep.
			yield return CasinoPokerCardChange (pokerAct, CasinoPokerCardChangeType.ReStart);
			if (GameApi.isResultError) yield break;

			break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ダブルアップ ルート
	/// </summary>
	public IEnumerator CasinoRouteHiLow (CasinoHiLowAction act)
	{
		// Only step 6 has resume work, matching the double-up branch of CasinoRoute.
		GameCore.instance.ActiveClick(false);
		int step = UserModel.myUser.casinoStep;
		switch (step)
		{
		// With a double-up action, CasinoPokerGetStatus recreates hiLowModel from the first card
		// in the response.
		case 6:
			yield return CasinoPokerGetStatus (null, act);
			break;
		}
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// メダル交換所
	/// </summary>
	public IEnumerator CasinoMedalTrade()
	{
		// The retry type is recorded before DataLoad: 1 for the medal exchange here, 2 for chip
		// exchange.
		GameRetry.type = 1;
		yield return DataLoad();
		if (GameApi.isResultError) yield break;

		GameCore.instance.ActiveClick(false);

		// フェードアウト
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		GameCore.instance.Refresh(false);	//ゲームの基底ページに戻す
		yield return null;

		//メダル交換所の作成
		CasinoMedalTradeAction.Create(GameCore.instance.Main);
		SoundManager.Instance.PlayBGM(casinoBgm);
		yield return null;

		// フェードイン
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd());

		GameCore.instance.ActiveClick(true);
	}
	/// <summary>
	/// チップ交換
	/// </summary>
	public IEnumerator CasinoChipTrade()
	{
		// Unlike the medal exchange, this opens a window over the current page instead of fading
		// to a new screen.
		GameRetry.type = 2;
		yield return DataLoad();
		if (GameApi.isResultError) yield break;
		
		GameCore.instance.ActiveClick(false);
		yield return null;
		CasinoShopWindowAction.Create(3450);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// カジノの情報
	/// </summary>
	/// <returns>The infomation.</returns>
	public IEnumerator Infomation()
	{
		GameCore.instance.ActiveClick(false);
		// The URL comes from the master define INFO_CASINO_URL, with the user's game key
		// substituted for its format placeholder.
		WebViewWindowAction.Create(GameCore.instance.Main, "カジノ情報", string.Empty, string.Format(MasterDefineModel.GetValueToString("INFO_CASINO_URL"), UserModel.myUser.gameKey), 30000);
		yield return null;
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ポーカー
	/// </summary>
	public IEnumerator CasinoPoker (bool reStart = false)
	{
		// Rebuilds the poker screen from scratch; CasinoHiLowEnd also uses it to return from
		// double-up.
		GameCore.instance.ActiveClick(false);

		// フェードアウト
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		GameCore.instance.Refresh(false);	//ゲームの基底ページに戻す
		yield return null;

		GameObject obj = CasinoPokerAction.Create(GameCore.instance.Main);
		CasinoPokerAction act = obj.GetComponent<CasinoPokerAction> ();
		SoundManager.Instance.PlayBGM(casinoBgm);
		yield return null;
		
		// フェードイン
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd());

		// Resume routing runs only after the fade-in, so the restored hand animates on a visible
		// screen.
		if (reStart) yield return CasinoRoutePoker (act);
		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ポーカー ゲーム状態取得
	/// </summary>
	public IEnumerator CasinoPokerGetStatus (CasinoPokerAction pokerAct, CasinoHiLowAction hiLowAct)
	{
		//カジノ開始情報が取れていたら
		UserCasinoActionModel casinoAct = UserModel.myUser.GetUserCasinoAction;
		// Without a pending game, nothing is requested and the given actions are left unchanged.
		if (casinoAct != null && casinoAct.step != 0) 
		{
			GameCore.instance.ActiveClick(false);

			//WebAPI
			GameApi gameApi = new GameApi();
			gameApi.AddParam ("scene", "poker/get_status");
			gameApi.AddParam("game_key", GameValue.gameKey);
			// The second argument to ExecuteAndNowLoad is true, as in every request in this
			// controller.
			yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

			// A null result means an error or maintenance response, and the coroutine stops.
			JsonObject result = CheckErrorStatusAndMaintenance (gameApi, GameRetry.RetryStatus.None, 0);
			if (result == null) yield break;
			yield return null;

			// User data such as chips is applied before the action's chip UI is refreshed below.
			GameValue.SetDataForUser(result);
			yield return null;

			yield return null;

			if (pokerAct != null)
			{
				// For poker, the whole returned hand replaces the model's card list.
				List<int> cardList = result.GetListToInt ("player_card_id_list");
				UserModel.myUser.pokerModel.CardList = cardList;
				pokerAct.UpdateChipUI ();
				pokerAct.UpdatePokerHandUI ();
			}

			// Both actions may be given, and each is updated independently. The resume routes pass
			// only one.
			if (hiLowAct != null)
			{
				List<int> cardList = result.GetListToInt ("player_card_id_list");
				// A fresh double-up model is made, and only its first slot is filled; the second
				// card arrives later from double_up_next.
				UserModel.myUser.hiLowModel = new CasinoHiLowModel ();
				UserModel.myUser.hiLowModel.CardList [0] = cardList [0];
				hiLowAct.UpdateChipUI ();
			}

			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// ポーカー開始時の中断データがあれば終了処理
	/// </summary>
	public IEnumerator CasinoPokerEnd(CasinoPokerAction pokerAct, CasinoHiLowAction hiLowAct, CasinoTopAction topAct)
	{
		//カジノ開始情報が取れていたら
		UserCasinoActionModel casinoAct = UserModel.myUser.GetUserCasinoAction;
		// Settlement is skipped when nothing is pending, so callers can invoke this
		// unconditionally before starting a new game.
		if (casinoAct != null && casinoAct.step != 0) 
		{
			GameCore.instance.ActiveClick(false);

			//WebAPI
			GameApi gameApi = new GameApi();
			gameApi.AddParam ("scene", "poker/end");
			gameApi.AddParam("game_key", GameValue.gameKey);
			yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

			JsonObject result = CheckErrorStatusAndMaintenance (gameApi, GameRetry.RetryStatus.None, 0);
			if (result == null) yield break;
			yield return null;

			GameValue.SetDataForUser(result);
			yield return null;

			// Each non-null screen action is refreshed, so callers pass only the screen they
			// currently show.
			if (pokerAct != null)
			{
				pokerAct.UpdateChipUI ();
				pokerAct.UpdatePokerHandUI ();
			}

			if (hiLowAct != null)
			{
				hiLowAct.UpdateChipUI ();
			}

			if (topAct != null)
			{
				topAct.UpdateInfo ();
			}
			GameCore.instance.ActiveClick(true);
		}
	}

	/// <summary>
	/// ポーカー開始
	/// </summary>
	public IEnumerator CasinoPokerStart (int bet, CasinoPokerAction act)
	{
		//リトライ情報が存在していたら終了処理を行う
		yield return CasinoPokerEnd (act, null, null);

		// CasinoPokerEnd runs first, so any leftover game is settled before the new bet is placed.
		GameCore.instance.ActiveClick(false);

		//WebAPI
		GameApi gameApi = new GameApi();
		gameApi.AddParam ("scene", "poker/begin");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam ("bet", bet);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		// This overload takes (0, false) instead of a retry status; on failure the user sees an
		// error dialog unless maintenance was reported.
		JsonObject result = CheckErrorStatusAndMaintenance (gameApi, 0, false);
		if (result == null) {
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー", "ポーカーの開始に失敗しました", "閉じる", 10000);
			yield break;
		}
		yield return null;

		GameValue.SetDataForUser(result);
		yield return null;

		// The old hand model is replaced with a new instance, so values from the previous hand are
		// not reused.
		UserModel.myUser.pokerModel = new CasinoPokerModel ();
		List<int> cardList = result.GetListToInt ("player_card_id_list");
		UserModel.myUser.pokerModel.CardList = cardList;

		// ChangeCardPrev runs before the hand UI update, matching the order used in
		// CasinoPokerCardChange.
		act.ChangeCardPrev ();
		yield return null;

		act.UpdatePokerHandUI ();
		act.UpdateChipUI ();

		GameCore.instance.ActiveClick(true);
		// Clicks are re-enabled briefly, but CasinoPokerCardChange turns them off again at once
		// and animates the new hand with type Start.
		yield return CasinoPokerCardChange (act, CasinoPokerCardChangeType.Start);
	}

	/// <summary>
	/// ポーカー カード交換に対する処理
	/// </summary>
	public IEnumerator CasinoPokerCardChange (CasinoPokerAction act, int type = 0)
	{
		// Normal and Result both send the hold/change flags first; Result then also asks for the
		// hand's role. Start and ReStart skip both requests and only animate the current hand.
		GameCore.instance.ActiveClick(false);

		// カード交換or役確認だけの場合の処理
		if ((type == CasinoPokerCardChangeType.Normal) || (type == CasinoPokerCardChangeType.Result))
		{
			// The five flags from ChangeCardList are sent as 1 (change) or 0 (keep), so the list
			// needs at least five entries. For example, {true,false,false,true,false} sends
			// 1,0,0,1,0.
			GameApi gameApi = new GameApi();
			gameApi.AddParam ("scene", "poker/change_card");
			gameApi.AddParam("game_key", GameValue.gameKey);
			// 交換するかどうか
			gameApi.AddParam ("change_card_0", UserModel.myUser.pokerModel.ChangeCardList [0] ? 1 : 0);
			gameApi.AddParam ("change_card_1", UserModel.myUser.pokerModel.ChangeCardList [1] ? 1 : 0);
			gameApi.AddParam ("change_card_2", UserModel.myUser.pokerModel.ChangeCardList [2] ? 1 : 0);
			gameApi.AddParam ("change_card_3", UserModel.myUser.pokerModel.ChangeCardList [3] ? 1 : 0);
			gameApi.AddParam ("change_card_4", UserModel.myUser.pokerModel.ChangeCardList [4] ? 1 : 0);
			yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

			JsonObject result = CheckErrorStatusAndMaintenance (gameApi, GameRetry.RetryStatus.None, 0);
			if (result == null) yield break;
			GameValue.SetDataForUser(result);
			yield return null;

			// The server returns the hand after the exchange, and it replaces the local list.
			List<int> cardList = result.GetListToInt ("player_card_id_list");
			UserModel.myUser.pokerModel.CardList = cardList;
			// role_number is stored here and may be overwritten by the check_role response below
			// when type is Result.
			UserModel.myUser.pokerModel.roleNum = result.GetInt ("role_number");
			yield return null;
		}

		// プレイヤーのカード状態に応じた役判定の取得
		if (type == CasinoPokerCardChangeType.Result)
		{
			// check_role runs after change_card, so it judges the hand as it stands after the
			// exchange.
			GameApi gameApi = new GameApi();
			gameApi.AddParam ("scene", "poker/check_role");
			gameApi.AddParam("game_key", GameValue.gameKey);
			yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

			JsonObject result = CheckErrorStatusAndMaintenance (gameApi, GameRetry.RetryStatus.None, 0);
			if (result == null) yield break;
			GameValue.SetDataForUser(result);
			yield return null;
			// This value replaces the one set from change_card.
			UserModel.myUser.pokerModel.roleNum = result.GetInt ("role_number");
			yield return null;
		}

		// Clicks come back before the animations, which are driven by the loops below.
		GameCore.instance.ActiveClick(true);

		// The message is cleared first; only Start and ReStart set a new one at the end.
		act.SetMessage (string.Empty);

		// Holds are cleared and the previous-card state is applied before the back, deal and open
		// animations, each of which is polled until it finishes.
		act.CardHoldToNormal ();
		act.ChangeCardPrev ();
		yield return null;

		// カードを裏返す
		act.PlayCardsBack ();
		while (act.IsPlayCardsBack ()) yield return null;

		//カードを配る
		act.PlayCardsDeal ();
		while (act.IsPlayCardsDeal ()) yield return null;

		// カードをオープンする
		act.PlayCardsOpen ();
		// For Result, holds are cleared again once opening starts, while the open animation is
		// still playing.
		if (type == CasinoPokerCardChangeType.Result) act.CardHoldToNormal ();
		while (act.IsPlayCardsOpen ()) yield return null;

		// オープン終了処理
		act.PlayCardsOpenEndProcess(type);

		// After a fresh or resumed deal the player picks cards to keep; for Normal and Result no
		// prompt is set here.
		if ((type == CasinoPokerCardChangeType.Start) || (type == CasinoPokerCardChangeType.ReStart)) 
		{
			act.SetMessage ("残すカードをタップして選んでください");
		}
	}

	/// <summary>
	/// ポーカー カードを返すと結果判定
	/// </summary>
	public IEnumerator CasinoPokerResult (CasinoPokerAction act)
	{
		// This sends the exchange and the role check, then replays the open animation.
		yield return CasinoPokerCardChange (act, CasinoPokerCardChangeType.Result);
		if (GameApi.isResultError) yield break;

		GameCore.instance.ActiveClick(false);
		act.UpdateChipUI ();

		// そのパターンの表示
		var resultAct = act.CreatePokerResult ();
		// Waits frame by frame until the result display reports that its animation has ended, then
		// destroys it.
		while (!resultAct.AnimEnd) {
			yield return null;
		}
		yield return null;
		Destroy(resultAct.gameObject);
		yield return null;

		GameCore.instance.ActiveClick(true);
		// A losing hand settles the game and waits for a new bet; otherwise the double-up choice
		// is offered.
		if (act.IslosePoker ())
		{
			// Started as a separate coroutine on GameCore, so CasinoPokerResult returns without
			// waiting for it.
			GameCore.instance.StartCoroutine (CasinoPokerStartWait (act));
		}
		else
		{
			act.SetMessage ("ダブルアップしますか？");
			act.ShowDoubleUp (true);
		}
	}

	/// <summary>
	/// ポーカーはずれ または ３枚返却 終了後の状態
	/// </summary>
	public IEnumerator CasinoPokerStartWait (CasinoPokerAction act)
	{
		// Used after a losing hand: it settles the game on the server, flips the cards back and
		// shows the bet selection again.
		GameCore.instance.ActiveClick(false);

		// ポーカー終了処理
		yield return CasinoPokerEnd (act, null, null);
		if (GameApi.isResultError) yield break;
		yield return null;

		// The double-up choice is hidden first, so only the start control remains.
		act.ShowDoubleUp (false);

		act.PlayCardsBack ();
		while (act.IsPlayCardsBack ()) yield return null;
		yield return null;

		act.SetMessage ("賭けるチップ数を選んでください");
		act.ShowStart (true);
	}

	#endregion // ポーカー


	#region ダブルアップ
	/// <summary>
	/// ダブルアップ 初期化
	/// </summary>
	public IEnumerator CasinoDoubleupBegin ()
	{
		// Requests the first double-up card; the caller checks GameApi.isResultError before
		// building the screen.
		GameCore.instance.ActiveClick(false);

		//WebAPI
		GameApi gameApi = new GameApi();
		gameApi.AddParam ("scene", "poker/double_up_begin");
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		JsonObject result = CheckErrorStatusAndMaintenance (gameApi, 0, false);
		if (result == null) 
		{
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー", "ダブルアップの開始に失敗しました", "閉じる", 10000);
			yield break;
		}
		GameValue.SetDataForUser(result);
		yield return null;

		// A new model is made for each double-up run, and its first card comes from the response
		// list.
		UserModel.myUser.hiLowModel = new CasinoHiLowModel ();
		List<int> cardList = result.GetListToInt("player_card_id_list");
		UserModel.myUser.hiLowModel.CardList [0] = cardList[0];

		GameCore.instance.ActiveClick(true);
	}

	/// <summary>
	/// ポーカー（ダブルアップ）
	/// </summary>
	public IEnumerator CasinoPokerToDoubleUp (bool restart = false)
	{
		// A new double-up calls double_up_begin first; a resumed one skips it and reads the state
		// after the screen is built.
		if (!restart) 
		{
			yield return CasinoDoubleupBegin ();
			if (GameApi.isResultError) yield break;
		}

		GameCore.instance.ActiveClick(false);

		// フェードアウト
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		GameCore.instance.Refresh(false);	//ゲームの基底ページに戻す
		yield return null;

		GameObject obj = CasinoHiLowAction.Create(GameCore.instance.Main);
		CasinoHiLowAction hiLowAct = obj.GetComponent<CasinoHiLowAction> ();
		SoundManager.Instance.PlayBGM(casinoBgm);
		yield return null;
		
		// フェードイン
		yield return GameCore.instance.StartCoroutine (GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);

		// CasinoRouteHiLow runs after the screen exists, because it needs the action to update the
		// chip UI.
		if (restart) 
		{
			yield return CasinoRouteHiLow (hiLowAct);
			if (GameApi.isResultError) yield break;
		}

		// Runs as a separate coroutine on GameCore, so this method ends without waiting for the
		// opening deal.
		GameCore.instance.StartCoroutine (CasinoDoubleupStart (hiLowAct));
	}

	/// <summary>
	/// ダブルアップ開始時
	/// </summary>
	public IEnumerator CasinoDoubleupStart (CasinoHiLowAction act)
	{
		// StartProcess runs before the first deal, which uses type Start and so keeps the model's
		// cards in place.
		act.StartProcess ();
		yield return null;

		yield return CasinoDoubleupCardChange (act, CasinoHiLowCardChangeType.Start);
	}

	/// <summary>
	/// ダブルアップ初カード
	/// </summary>
	public IEnumerator CasinoDoubleupCardChange (CasinoHiLowAction act, int type = 0)
	{
		// For later rounds, the model's CardLeftToRight is called before dealing; Start skips it,
		// since hiLowModel was just created.
		if (type == CasinoHiLowCardChangeType.Normal || type == CasinoHiLowCardChangeType.Result)
		{
			UserModel.myUser.hiLowModel.CardLeftToRight ();
		}
		act.SetMessage (string.Empty);

		// カードを裏返す
		act.CardsBack ();
		while (act.IsPlayCardsBack ()) yield return null;

		//カードを配る
		act.CardsDeal ();
		while (act.IsPlayCardsDeal ()) yield return null;

		// カードをオープンする
		act.CardsOpenLeft ();
		while (act.IsPlayCardsOpen ()) yield return null;

		yield return null;
		// After the left card opens, OpenAnimEndProcess(0) runs and the player is asked to guess.
		act.OpenAnimEndProcess (0);
		act.SetMessage ("右のカードの数が左のカードの数より\n高い(High)か低い(Low)かを当ててください");
	}

	/// <summary>
	/// ダブルアップでHigh
	/// </summary>
	public IEnumerator CasinoDoubleupHi (CasinoHiLowAction act)
	{
		// IsUp records the guess in the model; CasinoDoubleupResult sends the same value as is_up.
		UserModel.myUser.hiLowModel.IsUp = true;
		yield return CasinoDoubleupResult (act, true);
	}

	/// <summary>
	/// ダブルアップでLow
	/// </summary>
	public IEnumerator CasinoDoubleupLow (CasinoHiLowAction act)
	{
		UserModel.myUser.hiLowModel.IsUp = false;
		yield return CasinoDoubleupResult (act, false);
	}

	/// <summary>
	/// ダブルアップ結果取得
	/// </summary>
	public IEnumerator CasinoDoubleupResult (CasinoHiLowAction act, bool up)
	{
		GameCore.instance.ActiveClick(false);

		// The bet is captured before SetDataForUser applies the response below.
		UserModel.myUser.hiLowModel.PrevBet = UserModel.myUser.casinoBet;

		// is_up is sent as 1 for High and 0 for Low.
		GameApi gameApi = new GameApi();
		gameApi.AddParam ("scene", "poker/double_up_next");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// up(1)｜low(0)
		gameApi.AddParam ("is_up", up ? 1 : 0);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		JsonObject result = CheckErrorStatusAndMaintenance (gameApi, 0, false);
		if (result == null) 
		{
			if (!GameApi.isMaintenance) WarningAction.CreateSingle("通信エラー", "通信に失敗しました", "閉じる", 10000);
			yield break;
		}
		List<int> cardList = result.GetListToInt ("player_card_id_list");
		int doubleUpcount = result.GetInt ("double_up_count");

		// The response's first card becomes the right-hand card, opened by CardsOpenRight below.
		UserModel.myUser.hiLowModel.CardList [1] = cardList[0];
		// double_up_count from the server is stored in the model and drives the next prompt.
		UserModel.myUser.hiLowModel.DoubleUpcount = doubleUpcount;

		GameValue.SetDataForUser(result);
		yield return null;

		GameCore.instance.ActiveClick(true);
		act.SetShowButton (false);
		yield return null;

		act.CardsOpenRight ();
		while (act.IsPlayCardsOpen ()) yield return null;
		yield return null;

		// The chip UI updates only after the right card is shown, and before the round's result
		// animation.
		act.UpdateChipUI ();

		// このチャレンジの表示
		var resultAct = act.CreateHiLowResult ();
		while (!resultAct.AnimEnd)
		{
			yield return null;
		}
		Destroy (resultAct.gameObject);

		// When IsHiLowEnd is true, the run ends and play returns to poker; otherwise the player is
		// asked whether to try another round.
		if (act.IsHiLowEnd ())
		{
			// Runs on the CasinoController from GameCore.LoadC, not necessarily this instance, and
			// does not wait for it.
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<CasinoController>().CasinoHiLowEnd (act));
		}
		else
		{
			act.ResultEndProcess ();
			// The next attempt number is count + 1. For example, a stored DoubleUpcount of 2 shows
			// "3 回目", followed by the master-defined maximum.
			string message = string.Format ("{0} 回目に挑戦するか選んでください", UserModel.myUser.hiLowModel.DoubleUpcount + 1);
			message += string.Format ("\n※最大 {0} 回まで", MasterDefineModel.GetMaxDoubleUpCount ());
			act.SetMessage (message);
		}
	}

	/// <summary>
	/// ポーカー終了
	/// </summary>
	public IEnumerator CasinoHiLowEnd(CasinoHiLowAction act)
	{
		// ポーカー終了処理
		yield return CasinoPokerEnd (null, act, null);
		// If settlement fails, the poker screen is not rebuilt.
		if (GameApi.isResultError) yield break;

		// With reStart false, the poker screen starts with no resume routing.
		yield return CasinoPoker (false);
	}

	#endregion

	/// <summary>
	/// カジノ用データ読み込み
	/// </summary>
	public IEnumerator DataLoad ()
	{
		// Loads casino data for the exchange screens; callers check GameApi.isResultError
		// afterward.
		GameCore.instance.ActiveClick(false);

		//WebAPI
		GameApi gameApi = new GameApi();
		gameApi.AddParam ("scene", "coin_shop/data_load");
		// This request takes the game key from UserModel.myUser, where the other requests here use
		// GameValue.gameKey.
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		JsonObject result = CheckErrorStatusAndMaintenance (gameApi, GameRetry.RetryStatus.CasinoDataLoad, 0);
		if (result == null) yield break;
		yield return null;

		// Master data is replaced and user data merged, each as a nested coroutine, before the
		// GameValue setters run.
		yield return StartCoroutine(GameData.ReplaceForMaster(result));
		yield return StartCoroutine(GameData.JunctionForUser(result));
		yield return null;

		// User values are set before master values, in that order.
		GameValue.SetDataForUser(result);
		yield return null;

		GameValue.SetDataForMaster(result);
		yield return null;
	}
}
