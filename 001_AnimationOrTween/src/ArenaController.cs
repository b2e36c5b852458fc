/*
 * Drives the arena screens as Unity coroutines. Each public method blocks input, may call the game
 * server through GameApi, saves the response into GameValue, and then builds the next screen
 * behind a fade before input is enabled again. Rival choice moves through shared static state:
 * LoadRival and LoadRivals fill GameValue.Rivals, RankBattleConfirm stores the chosen rival in
 * GameValue.selectRival, and RankBattle reads its id, type and user_id for the request.
 * RankBattle, RankUpBattle and Challenge all hand off to BattleStart, which branches on
 * BaseGameBattle's mode flags, builds the BattleAction and passes control to
 * BattleController.StandbyPhase. Several requests pass a GameRetry.RetryStatus to the error check,
 * and LoadRival, LoadRivals and TradeExecute also store their arguments in GameRetry fields.
 */
using System.Collections;

public class ArenaController : CommonController
{
	/// <summary>
	/// コロシアム画面を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator Top()
	{
		// Input stays blocked through the fade and rebuild, and it is enabled again at the end
		// only when the first-visit tutorial is not started.
		GameCore.instance.ActiveClick (false);
		
		// The fade-out is awaited in full, so the old screen is covered before Refresh runs and
		// the top screen is created.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		GameCore.instance.Refresh(false);
		
		// Waits one frame between the refresh and creating the arena top screen.
		yield return null;
		
		ArenaTopAction.Create(GameCore.instance.Main, 1);
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// On a first visit, input stays blocked here. First disables it again, and TutorialFarst
		// enables it once the tutorial window exists. This StartCoroutine runs on this component,
		// not on GameCore.
		if(UserModel.myUser.isFirstForArena)
			StartCoroutine(First ());
		else
			GameCore.instance.ActiveClick (true);
		
		yield break;
	}
	
	/// <summary>
	/// ステータスを読み込む
	/// </summary>
	/// <returns></returns>
	public IEnumerator First()
	{
		GameCore.instance.ActiveClick (false);
		
		yield return null;
		
		// Reports the first arena access with scene tutorial/first_access and type arena. It uses
		// GameValue.gameKey, whereas the trade, rival and ranking requests use
		// UserModel.myUser.gameKey.
		GameApi api = new GameApi();
		api.AddParam("scene", "tutorial/first_access");
		api.AddParam("game_key", GameValue.gameKey);
		api.AddParam("type", "arena");
		yield return StartCoroutine(ExecuteAndNowLoad(api));
		
		// The loading indicator turns on only after the request has finished. It stays on through
		// data saving and the tutorial, and is turned off on both the failure path and the normal
		// end.
		GameCore.instance.ActiveNowLoad (true , "通信中...");
		
		var result = CheckErrorStatusAndMaintenance(api);
		// A null result means the error check rejected the response, so the indicator is hidden
		// and no user data is saved.
		if( result == null ){ 
			GameCore.instance.ActiveNowLoad (false , "通信中...");
			yield break; 
		}
		
		yield return null;
		
		GameValue.SetDataForUser(result);
		
		yield return null;
		
		// Waits for TutorialFarst, which only creates the tutorial window, so the indicator is
		// hidden right after that window appears.
		yield return GameCore.instance.StartCoroutine( TutorialFarst() );
		
		GameCore.instance.ActiveNowLoad (false , "通信中...");

		yield break;
	}
	
	/// <summary>
	/// ステータス説明を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator TutorialFarst()
	{
		GameCore.instance.ActiveClick (false);
		
		yield return null;
		
		TutorialFirstAccessAction.Create(1000, "tutorial_arena");
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}	
	
	/// <summary>
	/// インフォメーションを表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  Infomation()
	{
		GameCore.instance.ActiveClick(false);
		
		// The URL is the master define value INFO_ARENA_URL formatted with the user's game key as
		// argument {0}. The window is created before the one-frame wait and before input is
		// enabled again.
		WebViewWindowAction.Create(GameCore.instance.Main, "闘技場情報", string.Empty, string.Format(MasterDefineModel.GetValueToString("INFO_ARENA_URL"),UserModel.myUser.gameKey));
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}	
	
	/// <summary>
	///  交換画面に遷移する
	/// </summary>
	/// <returns></returns>	
	public IEnumerator LoadMedal()
	{
		GameCore.instance.ActiveClick (false);
		
		GameApi gameApi = new GameApi();

		gameApi.AddParam("scene", "arena/get_arena_trade_medal_info");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		// Fetches trade medal info. A failed response goes through the error check with
		// RetryStatus.LoadMedal.
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		
		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.LoadMedal);
		if( result == null ){ yield break; }
		
		yield return null;
		
		//データの保存
		GameValue.SetDataForUser(result);

		yield return null;
		
		// User and master data both come from the same response, user data first, with a one-frame
		// yield after each.
		GameValue.SetDataForMaster(result);
		
		yield return null;
		
		// Trade is started on GameCore rather than awaited, so this coroutine ends while the fade
		// to the trade list runs.
		GameCore.instance.StartCoroutine(Trade ());
		
		yield break;
	}
	
	/// <summary>
	/// 交換画面に遷移する
	/// </summary>
	/// <returns></returns>
	public IEnumerator Trade()
	{
		
		GameCore.instance.ActiveClick (false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// The trade list is created while the screen is faded out, and input is enabled only after
		// FadeEnd finishes.
		ArenaTradeListAction.Create(GameCore.instance.Main, 1);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick (true);
		
		yield break;
	}	
	
	/// <summary>
	/// メダル交換（アイテム）
	/// </summary>
	/// <returns></returns>
	public IEnumerator  TradeConfirm( MasterArenaTradeMedalModel trade )
	{
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		// The two flags are checked independently. isItem opens the item confirm dialog, and
		// isUnit opens the unit dialog under GameCore.Main.
		if( trade.isItem )
		{
			ItemTradeConfirmAction.Create(1205, trade);
		}
		
		if( trade.isUnit )
		{
			UnitTradeConfirmAction.Create(GameCore.instance.Main, 1205, trade);
		}
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
	
	/// <summary>
	/// のメダル交換（アイテム）
	/// </summary>
	/// <returns></returns>
	public IEnumerator TradeExecute( MasterArenaTradeMedalModel trade, int count)
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		
		gameApi.AddParam("scene", "arena/trade_medal");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("master_arena_trade_medal_id", trade.id);
		gameApi.AddParam("count", count);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		
		// count and trade are stored in GameRetry after the request returns but before the error
		// check that receives RetryStatus.TradeExecute.
		GameRetry.count = count;
		GameRetry.trade = trade;
		
		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.TradeExecute);
		if( result == null ){ yield break; }
		
		yield return null;
		
		GameValue.SetDataForUser(result);
		
		yield return null;

		// After a successful trade, the list is rebuilt through Trade directly, without the medal
		// info request that LoadMedal makes.
		GameCore.instance.StartCoroutine (Trade());
		
		yield break;
	}
	
	/// <summary>
	/// 対戦相手を取得して情報を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  LoadRival( int rank )
	{
		UnityEngine.Debug.Log(rank);
		
		// The rank is stored in GameRetry before any request, paired with RetryStatus.LoadRival in
		// the error check below.
		GameRetry.rank = rank;
		
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "battle/rival");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("rank", rank);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));

		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.LoadRival);
		if( result == null ){ yield break; }
		
		yield return null;

		// The response's rival object is JSON-encoded and parsed again into a new JsonObject,
		// which is stored as GameValue.Rivals.
		GameValue.Rivals = new JsonObject(JsonObject.JsonEncode (result.GetObject("rival")));

		yield return null;

		// A second JsonObject wraps the root object of Rivals and is passed to RankBattleConfirm,
		// which saves it as GameValue.selectRival.
		JsonObject json = new JsonObject(GameValue.Rivals.GetObject());

		GameCore.instance.StartCoroutine(RankBattleConfirm( json ));

		yield break;
	}
	
	/// <summary>
	/// 対戦相手を取得して一覧を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  LoadRivals( int rank  )
	{
		GameRetry.rank = rank;
		
		GameCore.instance.ActiveClick(false);
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "battle/rivals");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		gameApi.AddParam("rank", rank);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		
		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.LoadRivals);
		if( result == null ){ yield break; }
		
		yield return null;

		// Same conversion as LoadRival, but here Rivals builds the list screen instead of opening
		// a single confirm dialog.
		GameValue.Rivals = new JsonObject(JsonObject.JsonEncode (result.GetObject("rival")));
		
		yield return null;

		GameCore.instance.StartCoroutine(Rivals());
		
		yield break;
	}
	
	/// <summary>
	/// 対戦相手を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  Rivals()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		yield return null;
		
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// SettingScroll is called on the created object's ArenaRivalAction component one frame
		// after creation and before the fade-in.
		var main = ArenaRivalAction.Create(GameCore.instance.Main, 1);
		
		yield return null;
		
		main.GetComponent<ArenaRivalAction>().SettingScroll();
		
		yield return null;
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
	
	/// <summary>
	/// ランク戦ステージを選択するを表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  RankSelect()
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		yield return null;
		
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		var main = ArenaRankSelectAction.Create(GameCore.instance.Main, 1);

		yield return null;
		
		// Same pattern as Rivals: SettingScroll runs one frame after the rank select screen is
		// created, while the screen is still faded out.
		main.GetComponent<ArenaRankSelectAction>().SettingScroll();
		
		yield return null;
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
	
	/// <summary>
	/// ランク戦確認を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  RankBattleConfirm( JsonObject selectRival )
	{
		// Stores the chosen rival before the dialog is created. RankBattle later reads its id,
		// type and user_id fields.
		GameValue.selectRival = selectRival;
		
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		ArenaConfirmAction.Create(GameCore.instance.Main, 905);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
		
		yield return null;
		
		yield break;
	}
	
	/// <summary>
	/// ランク戦確認を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator  RankBattleConfirm( )
	{
		// This overload does not set selectRival, so the dialog relies on a rival stored earlier.
		GameCore.instance.ActiveClick(false);
		
		yield return null;
		
		ArenaConfirmAction.Create(GameCore.instance.Main, 905);
		
		yield return null;
		
		GameCore.instance.ActiveClick(true);
		
		yield return null;
		
		yield break;
	}
	
	/// <summary>
	/// ランク戦を開始する
	/// </summary>
	/// <returns></returns>
	public IEnumerator RankBattle()
	{
		GameCore.instance.ActiveClick(false);
		
		//チェック
		if(!UserModel.myUser.checkPlayRankBattle)
		{
			// When checkPlayRankBattle is false, the battle never starts. A holder of at least one
			// BP item is offered a recovery; anyone else is offered the item shop.
			if (UserItemModel.GetBpItemCount() >= 1) {
				// Finds the master item whose id matches the BP recovery item id, for its name.
				// The message shows arenaMaxBp as the amount restored, for example 5 when
				// arenaMaxBp is 5.
				var item = MasterItemModel.Find(x => x.id == MasterDefineModel.GetBpRecoveryItemId());
				WarningAction.CreateForConfirm("BPを回復しますか？",
			         item.name + "を[FFFF00] 1 [-]個消費してBPを[FFFF00]"
			         + UserModel.myUser.arenaMaxBp + "[-]回復しますか？\n" + "※超えた分は上限値にその分加算されます",
				       () =>
				{
					// Confirming hands off to WorldController.ItemUsed with the same recovery item
					// id, run on GameCore.
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().ItemUsed(MasterDefineModel.GetBpRecoveryItemId()));					
				},
				()=>
				{
					UnityEngine.Debug.Log("no");
				});
			} else {
				WarningAction.CreateForConfirm("確認",
			         "バトルポイント（BP）が足りません！\n\n" +
			         "BPを回復するアイテムを\nアイテムショップで購入出来ます。\n\n" +
			         "アイテムショップへ移動しますか？",
				       () =>
				{
					// Confirming opens the coin shop through CoinShopController.DataLoad.
					GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CoinShopController>().DataLoad());					
				},
				()=>
				{
					UnityEngine.Debug.Log("no");
				});
			}
			// Input is enabled one frame after the dialog is created, and the coroutine ends
			// without contacting the server.
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			
			yield break;
		}

		GameCore.instance.ActiveNowLoad(true , "通信中...");
		
		yield return null;
		
		BaseGameBattle.BattleDataRefresh();

		yield return null;

		// Helper selection is cleared to -1, and the dungeon is set up as a rank battle before the
		// request. BattleStart later sets it up again from BaseGameBattle's flags.
		GameValue.selectHelper = -1;
		
		BaseGameBattle.InitDungeon(BaseGameBattle.InitType.Rank);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "battle/arena_execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("select_number", GameValue.selectParty);
		// type 1 is sent here, and RankUpBattle sends type 2 to the same battle/arena_execute
		// scene.
		gameApi.AddParam("type", 1);
		// The rival fields come from GameValue.selectRival, so RankBattleConfirm must have stored
		// a rival before this runs.
		gameApi.AddParam("rival_id", GameValue.selectRival.GetString("id"));
		gameApi.AddParam("rival_type", GameValue.selectRival.GetString("type"));
		gameApi.AddParam("rival_user_id", GameValue.selectRival.GetString("user_id"));
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, false));
		
		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.RankBattle);
		if( result == null ){ yield break; }
		
		yield return null;
		
		//データの保存
		GameValue.SetDataForUser(result);

		//バトルを開始する
		GameCore.instance.StartCoroutine(BattleStart());
		
		yield break;

	}
	
	
	/// <summary>
	/// ランクアップバトルに挑戦できるかをチェックする
	/// </summary>
	/// <returns></returns>
	public IEnumerator  RankUpBattleInfo()
	{
		GameCore.instance.ActiveClick(false);

		GameCore.instance.ActiveNowLoad(true , "通信中...");
		
		yield return null;
		
		BaseGameBattle.BattleDataRefresh();
		
		yield return null;
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "battle/rank_up_info");
		gameApi.AddParam("game_key", GameValue.gameKey);
		// A failed response goes through the error check with RetryStatus.RankUpBattle, the same
		// kind RankUpBattle uses.
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, false));
		
		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.RankUpBattle);
		if( result == null ){ yield break; }
		
		yield return null;
		
		// When the troops string is empty, a warning is shown instead of the info screen, and
		// input is enabled after one frame.
		if( result.GetString("troops") == string.Empty )
		{
			WarningAction.Create("ランクアップバトル", "現在のランクのランクアップバトルは開催されていません！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			
			yield break;
		}
		
		// Otherwise the troops string is passed unchanged to the rank-up info screen.
		ArenaRankUpInfoAction.Create(GameCore.instance.Main, 3500, result.GetString("troops"));

		yield return null;
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
	
	/// <summary>
	/// ランクアップバトルを開始する
	/// </summary>
	/// <returns></returns>
	public IEnumerator RankUpBattle()
	{
		GameCore.instance.ActiveClick(false);
		
		//チェック
		if(!UserModel.myUser.checkPlayRankUpBattle)
		{
			// When checkPlayRankUpBattle is false, only this warning is shown and no request is
			// made.
			WarningAction.Create("警告", "昇格ポイントが足りません！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			
			yield break;
		}
		
		GameCore.instance.ActiveNowLoad(true , "通信中...");
		
		yield return null;
		
		BaseGameBattle.BattleDataRefresh();

		yield return null;

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "battle/arena_execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("select_number", GameValue.selectParty);
		// Unlike RankBattle, no rival fields are sent and selectHelper is not reset here.
		// BattleStart clears it in its rank-up branch.
		gameApi.AddParam("type", 2);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, false));
		
		var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.RankUpBattle);
		if( result == null ){ yield break; }
		
		yield return null;
		
		//データの保存
		GameValue.SetDataForUser(result);

		//バトルを開始する
		GameCore.instance.StartCoroutine(BattleStart());
		
		yield break;

	}
	
	/// <summary>
	/// 挑戦できるかをチェックする
	/// </summary>
	/// <returns></returns>
	public IEnumerator  ChallengeInfo()
	{
		GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		// Builds the challenge info screen behind the fade and switches to the menu BGM before
		// fading in.
		ArenaChallengeInfoAction.Create(GameCore.instance.Main, 1);
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
	
	/// <summary>
	/// チャレンジバトルを開始する
	/// </summary>
	/// <returns></returns>
	public IEnumerator Challenge( object difficulty )
	{
		GameCore.instance.ActiveClick(false);
		
		//チェック
		if(!UserModel.myUser.checkPlayRankBattle)
		{
			// Challenge checks the same checkPlayRankBattle flag as RankBattle, but shows only a
			// warning, with no recovery or shop offer.
			WarningAction.Create("警告", "バトルポイントが足りません！", 220);
			
			yield return null;
			
			GameCore.instance.ActiveClick(true);
			
			yield break;
		}
		
		GameCore.instance.ActiveNowLoad(true , "通信中...");
		
		yield return null;
		
		BaseGameBattle.BattleDataRefresh();

		yield return null;

		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "challenge/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
		gameApi.AddParam("select_number", GameValue.selectParty);
		// difficulty is typed as object and is sent exactly as the caller passes it.
		gameApi.AddParam("difficulty", difficulty);
		
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi, false));
		
		var result = CheckErrorStatusAndMaintenance(gameApi);
		if( result == null ){ yield break; }
		
		yield return null;
		
		//データの保存
		GameValue.SetDataForUser(result);

		//バトルを開始する
		GameCore.instance.StartCoroutine(BattleStart());
		
		yield break;
	}
	
	/// <summary>
	/// チャレンジバトルの結果データを終了する
	/// </summary>
	/// <returns></returns>
	public IEnumerator End()
	{
		GameCore.instance.ActiveClick(false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "challenge/result");
		gameApi.AddParam("game_key", GameValue.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		
		var result = CheckErrorStatusAndMaintenance(gameApi);
		if( result == null ){ yield break; }
		
		yield return null;

		yield return null;
		
		// JunctionForUser is awaited on the response before SetDataForUser stores it.
		yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

		GameValue.SetDataForUser(result);

		// Returns to challenge info through the ArenaController that GameCore.LoadC gives, not
		// through this instance.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<ArenaController>().ChallengeInfo() );
		
		yield break;
	}
	
	/// <summary>
	/// バトルを開始する
	/// </summary>
	/// <returns></returns>
	public IEnumerator BattleStart()
	{
		GameCore.instance.ActiveClick(false);
		
		// Resets Time.timeScale to GameCore's default speed before any battle setup.
		UnityEngine.Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
		
		//サウンド停止
		SoundManager.Instance.StopBGM();
		
		// The mode is taken from BaseGameBattle's flags in order: rank first, then challenge,
		// otherwise rank-up, which also clears selectHelper to -1.
		if( BaseGameBattle.isRankBattle )
			BaseGameBattle.InitDungeon(BaseGameBattle.InitType.Rank);
		else if(BaseGameBattle.isChallengeBattle)
			BaseGameBattle.InitDungeon(BaseGameBattle.InitType.Challenge);
		else
		{
			GameValue.selectHelper = -1;
			
			BaseGameBattle.InitDungeon(BaseGameBattle.InitType.RankUp);
		}

		yield return null;
		
		//ランク戦の場合
		if( !BaseGameBattle.isChallengeBattle )
		{
			yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

			yield return null;

			GameCore.instance.Refresh(false);

			yield return null;
			
			var battleStart = ArenaBattleStartAction.Create(GameCore.instance.Main, 30);

			BaseGameBattle.PlayBgm();
			
			yield return null;
			
			yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
			
			// Play starts only after the fade-in. The wait below uses scaled time, so with a
			// timeScale of 2 the 3 seconds last about 1.5 real seconds.
			battleStart.GetComponent<ArenaBattleStartAction>().Play();

			yield return null;

			//3秒ほど止める
			yield return new UnityEngine.WaitForSeconds(3f);
		}
		else
		{
			// Challenge battles skip the intro and fetch battle options instead. The option object
			// goes to GameChallenge.SetOption.
			GameApi gameApi2 = new GameApi();
			gameApi2.AddParam("scene", "challenge/get_option");
			gameApi2.AddParam("game_key", GameValue.gameKey);
			
			yield return StartCoroutine(ExecuteAndNowLoad(gameApi2, false));
			
			var result2 = CheckErrorStatusAndMaintenance(gameApi2, GameRetry.RetryStatus.None, 2500);
			if( result2 == null ){ yield break; }
			
			yield return null;
			
			GameChallenge.SetOption( result2.GetObject("option") );
		}

		//背景色をローディングに合わせる
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStartForWhite(9000, 0.1f));

		//ロード中に切り替える
		GameCore.instance.ActiveNowLoad(true , "読み込み中");

		GameCore.instance.Refresh(true);

		yield return null;
		
		// The battle screen is built while the white fade and loading text cover it.
		var battleAction = BattleAction.Create(GameCore.instance.Main, 1);
		var act = battleAction.GetComponent<BattleAction>();
		
		act.AutoMode = true;
		// battleTactics is set to 2 on every battle start, together with auto mode, before the
		// auto button and tactics command are updated.
		UserModel.myUser.battleTactics = 2;
		act.UpdateAutoButton();
		act.UpdateCommandTactics();
		
		act.SettingDepth();
		
		act.UpdateBg();
		
		act.GenerateUnitsForEnemies();
		
		// Runs UpdateUnitBattleStart for indices 1 to 5, five calls, since i stops before 6.
		for(int i=1; i<6; i++)
			act.UpdateUnitBattleStart(i);
		
		//アイテムの設定
		act.UpdateGetUI();
		
		//パネルを出現させる
		if(BaseGameBattle.CheckAppearEnemy())
		{
			// Runs only when CheckAppearEnemy returns true. In rank and rank-up battles, PlayBgm
			// was already called during the intro.
			act.UpdateAlphaByEnemyPanel(1f);
			BaseGameBattle.PlayBgm();
		}
		
		act.UpdateTurnUI();
		act.UpdateScore();
		act.UpdateCommandByUnit();
		act.UpdateListForAttackAndSkill(null);
		act.SetItemButtonActive(false);
		
		// Waits for GameCore's CorRefresh and then the effect atlas preload before the loading
		// indicator is hidden.
		yield return GameCore.instance.CorRefresh();
		
		//ロードのためにあらかじめ歯車画像をInstantiateする
		yield return GameBattle.PreLoadEffectAtlas();
		
		//ターン1の場合は、味方キャラのスキルをアクティブにする
		if( BaseGameBattle.turn <= 1 && !BaseGameBattle.isRankBattleLead )
		{
			// Skipped when the turn counter is above 1 or isRankBattleLead is set. Otherwise each
			// unit from GetUnitByPlayersAndHelper is added.
			var list = BaseGameBattle.GetUnitByPlayersAndHelper();
			foreach(var unit in list)
			{
				BaseGameBattle.AddBattleActionEndUnit(unit);
			}
		}

		yield return null;

		//ロード中の解除
		GameCore.instance.ActiveNowLoad(false , "読み込み中");

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		// After the fade-in, control passes to BattleController.StandbyPhase(true) on GameCore,
		// and this coroutine ends.
		GameCore.instance.StartCoroutine( GameCore.instance.LoadC<BattleController>().StandbyPhase(true) );
		
		yield break;
	}
	
	/// <summary>
	/// 結果画面を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator Result( int type, string data )
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		GameCore.instance.Refresh(true);
		
		yield return null;
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		// type and data are forwarded to the result screen. Play runs after the fade and after
		// input is enabled, and only when the component is found.
		var actObj = ArenaResultAction.Create(GameCore.instance.Main, 1, type, data);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		ArenaResultAction act = actObj.GetComponent<ArenaResultAction>();
		if( act != null ){ act.Play(); }
		
		yield break;
	}
	
	
	/// <summary>
	/// ランクアップ結果画面を表示する
	/// </summary>
	/// <returns></returns>
	public IEnumerator RankUpResult( int type )
	{
		GameCore.instance.ActiveClick(false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		GameCore.instance.Refresh(true);
		
		yield return null;
		
		SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
		
		// The rank-up component is fetched before the fade ends, and its Play is called after
		// input is enabled.
		var obj = ArenaRankUpAction.Create(GameCore.instance.Main, 1, type);
		var act = obj.GetComponent<ArenaRankUpAction>();
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		act.Play();
		
		yield break;
	}
	
	/// <summary>
	/// アリーナランキングのトップ表示
	/// </summary>
	/// <returns></returns>
	public IEnumerator ArenaRankingTop()
	{
		GameCore.instance.ActiveClick (false);
		
		GameApi gameApi = new GameApi();
		gameApi.AddParam("scene", "arena/get_ranking_data");
		gameApi.AddParam("game_key", UserModel.myUser.gameKey);
		yield return StartCoroutine(ExecuteAndNowLoad(gameApi));
		
		var result = CheckErrorStatusAndMaintenance(gameApi);
		if( result == null ){ 
			// The ranking error dialog is shown only when GameApi.isMaintenance is false, so a
			// maintenance response ends without it.
			if( GameApi.isMaintenance == false ){
				WarningAction.CreateSingle("通信エラー", "ランキングのデータ取得に失敗しました", "閉じる", 10000);
			}
			yield break; 
		}
		
		yield return null;

		// Ranking data is stored in RankingDataModel first, then the ranking screen is built by
		// ArenaRankingAction.Create, which takes no data argument.
		RankingDataModel.Set(result);

		GameCore.instance.StartCoroutine(CreateArenaRanking (result));

		yield break;
	}
	
	/// <summary>
	/// アリーナランキング生成
	/// </summary>
	/// <returns></returns>
	public IEnumerator CreateArenaRanking( JsonObject result )
	{
		GameCore.instance.ActiveClick (false);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
		
		GameCore.instance.Refresh(false);
		
		yield return null;
		
		ArenaRankingAction.Create(GameCore.instance.Main);
		
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		
		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
	
	
	/// <summary>
	/// アリーナランキング詳細
	/// </summary>
	/// <returns></returns>
	public IEnumerator CreateRankingDetail(RankingDataModel.UserRankingDatas datas)
	{
		GameCore.instance.ActiveClick (false);
		
		yield return null;
		
		// The detail window opens over the current screen with no fade, and input stays blocked
		// for a frame on each side of its creation.
		var rankingDetail = ArenaRankingDetailAction.Create(GameCore.instance.Main, datas);
		
		yield return null;

		GameCore.instance.ActiveClick(true);
		
		yield break;
	}
}
