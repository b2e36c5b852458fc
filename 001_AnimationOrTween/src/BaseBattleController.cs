/*
 * Runs one battle as a chain of Unity coroutines: Execute asks the server to start the quest,
 * BattleStart builds the scene, and StandbyPhase then decides each time whether to spawn enemies
 * (StartPhase), open command input (CommandPhase) or finish (Result). After a unit acts,
 * BattlePhase runs the action and BattleEndWaitPhase settles the turn and phase counters before
 * handing back to StandbyPhase, looping until a clear or a wipe-out. Phases hand off by starting
 * the next coroutine on GameCore.instance rather than awaiting it, and input is switched off with
 * ActiveClick(false) during transitions. Battle state lives in static BaseGameBattle and
 * GameBattle members and in the BattleAction.Instance view. Result sends the final state to the
 * server and routes to a result screen for the battle mode, while the revive paths re-enter the
 * loop at StandbyPhase.
 */
using System;
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;
using SERIALIZABLE = System.SerializableAttribute;
using XUPorterJSON;


public class BaseBattleController : CommonController {

    /// <summary>
    /// Integer codes passed to Result as int: Retreat 0, Win 1, Lose 2, TotalDestroyed 3. The
    /// result methods also compare type against the literals 1 and 2, so reordering these members
    /// changes which animation and screen are chosen.
    /// </summary>
    public enum ResultType
    {
        None = -1,
        Retreat,
        Win,
        Lose,
        TotalDestroyed,
        Max
    }

    /// <summary>
    /// Codes for EndBattleForNormal: Win 0, Lose 1; any other value goes home like Lose.
    /// </summary>
    public enum EndBattleType
    {
        Win = 0,
        Lose
    }

    public virtual IEnumerator Execute(MasterQuestModel masterQuest)
    {   
        // Input stays blocked for the whole server round trip and the switch to the battle scene.
        GameCore.instance.ActiveClick(false);

        var gameApi = new GameApi();
		gameApi.AddParam("scene", "battle/execute");
		gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("master_quest_id", masterQuest.id);
        gameApi.AddParam("select_number", GameValue.selectParty);
        // Waits for the request with the loading overlay shown; the response is read afterwards
        // through CheckErrorStatusAndMaintenance.
        yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

        // Stored before the error check runs, so it is already set whichever way the check goes.
        GameRetry.masterQuest = masterQuest;

        JsonObject result;
        result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.BattleExecute, 0);
        // A null result means the error or maintenance handling took over, and this coroutine just
        // ends.
        if (result == null)
            yield break;

        yield return null;

        GameValue.SetDataForUser(result);

        // BattleStart runs on a controller obtained through LoadC and is started on GameCore, so
        // this coroutine does not wait for it.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().BattleStart());
    }

    public virtual IEnumerator BattleStart()
    {
        GameCore.instance.ActiveClick(false);

        // Fades out before the screen is refreshed, so the battle scene is rebuilt behind the
        // fade.
        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

        GameCore.instance.Refresh(true);

        yield return null;

        GameCore.instance.ActiveNowLoad(true, "読み込み中");

        // Creates the battle view under Main; every later step uses it either through act or
        // through BattleAction.Instance.
        var battleAction = BattleAction.Create(GameCore.instance.Main, 1);
        var act = battleAction.GetComponent<BattleAction>();

        SoundManager.Instance.StopBGM();

        // Dungeon state must be initialised before the view reads it: depth, background, enemy
        // units and party slots 1 to 5 are then built from it.
        BaseGameBattle.InitDungeon(BaseGameBattle.InitType.Normal);
        act.SettingDepth();
        act.UpdateBg();
        act.GenerateUnitsForEnemies();
        act.UpdateUnitBattleStart(1);
        act.UpdateUnitBattleStart(2);
        act.UpdateUnitBattleStart(3);
        act.UpdateUnitBattleStart(4);
        act.UpdateUnitBattleStart(5);

        act.UpdateGetUI();
        act.UpdateTurnUI();
        act.UpdateScore();
        act.UpdateStartPhaseAge();

        act.UpdateListForAttackAndSkill(null);

        if (BaseGameBattle.CheckAppearEnemy())
        {
            // 最初から敵が出現してるなら.
            act.UpdateAlphaByEnemyPanel(1f);
            // BGM starts here only when enemies are already on the field; otherwise StartPhase
            // spawns them and CommandPhase starts the BGM.
            BaseGameBattle.PlayBgm();
            yield return null;
            act.UpdateGetUI();
        }

        // Refresh and the effect atlas preload finish before the loading overlay is cleared and
        // the fade ends.
        yield return GameCore.instance.CorRefresh();
        yield return GameBattle.PreLoadEffectAtlas();
        yield return null;

        GameCore.instance.ActiveNowLoad(false, "通信中...");

        yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());

		// リザーブ復活なら、死亡キャラを減少中状態にする
		if(UserModel.myUser.dungeonReserveContinueStatus == 1) {
			// Each dead player gets nowHp and nowMp set back to its full hp and mp, and the state
			// is saved before Revive contacts the server.
			foreach(var unit in BaseGameBattle.GetUnitByDeadPlayers()) {
				unit.nowHp = unit.hp;
				unit.nowMp = unit.mp;
			}
			BaseGameBattle.Save();
			GameCore.instance.StartCoroutine(Revive());
		}
		else {
			// Normal start: StandbyPhase decides what happens first.
			GameCore.instance.StartCoroutine(StandbyPhase());
		}
    }

    /// <summary>
    /// Dispatcher run between phases. Branches are tested in order and the first match wins: clear
    /// goes to Result(Win), no enemy on the field or all shown enemies dead goes to StartPhase for
    /// the next wave, a wiped party goes to Result(TotalDestroyed), and anything else to
    /// CommandPhase. isUpdateUnit lets BattleEndWaitPhase skip the full unit refresh when no turn
    /// or phase ended.
    /// </summary>
    public virtual IEnumerator StandbyPhase(bool isUpdateUnit = true)
    {
        // クリアしてるならクリア
        if (BaseGameBattle.CheckClear())
        {
            BattleAction.Instance.UpdateUnitAll();
            // Clear is tested before the wipe-out checks, so when both hold the battle counts as a
            // win.
            GameCore.instance.StartCoroutine(Result((int)ResultType.Win));
        }
        // 敵が出現していないなら敵を出す処理へ
        else if (!BaseGameBattle.CheckAppearEnemy())
        {
            GameCore.instance.StartCoroutine(StartPhase());
        }
        // 出現している敵が全部死んだとき
        else if (BaseGameBattle.CheckPlayerWin() == true)
        {
            GameCore.instance.StartCoroutine(StartPhase());
        }
        // 味方が全滅した時
        else if (BaseGameBattle.CheckPlayerLose() == true && BaseGameBattle.isCoopBattle) 
        {
            BattleAction.Instance.UpdateUnitAll();
            GameCore.instance.StartCoroutine(Result((int)ResultType.TotalDestroyed));
        }
        else if (BaseGameBattle.CheckPlayerLose() == true && BaseGameBattle.isCoopBattle == false)
        {
            BattleAction.Instance.UpdateUnitAll();
            GameCore.instance.StartCoroutine(Result((int)ResultType.TotalDestroyed));
        }
        // 次の段へ
        else
        {
            if(isUpdateUnit == true)
                BattleAction.Instance.UpdateUnitAll();
            GameCore.instance.StartCoroutine(CommandPhase());
        }
        // The chosen phase runs on GameCore, so this coroutine ends one frame later without
        // waiting for it.
        yield return null;
    }

    /// <summary>
    /// Spawns the next wave and runs the start-of-phase events. Enemy data is generated first and
    /// its views one frame later; the phase event process and the boss message are each polled
    /// every frame through IsEnd before moving on, and the action-end list is then cleared so the
    /// new phase starts with no unit marked as done.
    /// </summary>
    public virtual IEnumerator StartPhase()
    {
        // The view's result check is stopped while enemies are regenerated.
        BattleAction.Instance.StopCoroutineResultCheck();

        // 敵出現位置のパネルを消しておく
        BattleAction.Instance.UpdateAlphaByEnemyPanel(0f);
        yield return null;

        GameCore.instance.ActiveNowLoad(true, "読み込み中");

        BaseGameBattle.GenerateEnemyUnits();
        yield return null;

        BattleAction.Instance.GenerateUnitsForEnemies();
        yield return GameCore.instance.CorRefresh();
        yield return GameBattle.PreLoadEffectAtlas();

        GameCore.instance.ActiveNowLoad(false, "読み込み中");


        BattleAction.Instance.UpdateGetUI();

        BattleAction.Instance.selectTargetEnemy = -1; // 表示は変えない

        // フェーズ開始イベント発火
        var process = new BattleStartPhaseProcess();
        // Instance is passed by ref, so Execute can reassign that static field.
        process.Execute(ref BattleAction.Instance);
        while(process.IsEnd == false) {
            yield return null;
        }

        // フェーズが変わったことを更新
        BattleAction.Instance.UpdatePhaseStart();

        yield return null;

        // ボスの画面中吹き出し執行
        var bossMessage = new BattleStartPhaseBossMessage();
        bossMessage.Execute(ref BattleAction.Instance);
        while(bossMessage.IsEnd == false) {
            yield return null;
        }

        // キャラ行動終了リストをクリア
        BaseGameBattle.ClearBattleActionEndUnit();

        // Back to StandbyPhase, which now sees enemies present and, unless a win or loss check
        // matches, moves on to CommandPhase.
        GameCore.instance.StartCoroutine(StandbyPhase());
    }

    /// <summary>
    /// Opens command input and starts the BGM; it starts no next phase itself.
    /// </summary>
    public virtual IEnumerator CommandPhase()
    {
        BattleAction.Instance.CommandWindowStop.SetActive(false);
        BattleAction.Instance.isStartOnceCommandPhase = true;
        BattleAction.Instance.CommandSelectStart();
        BaseGameBattle.PlayBgm();
        yield return null;
    }

    public virtual IEnumerator PlayerCommandPhase()
    {
        // ロード終わるのを待つ
        // N回目以降の場合にチュートリアルを動作させるため
        if (UserModel.myUser.isTutorial)
        {
            while (GameCore.instance.IsActiveNowLoad())
            {
                yield return null;
            }
        }

        // Clicks are turned on only after the tutorial loading wait, then the commands are rebuilt
        // for the current unit.
        GameCore.instance.ActiveClick(true);
        BattleAction.Instance.UpdateCommandByUnit();

        yield return null;

        BaseGameBattle.PlayBgm();

        // チュートリアルガイドクリエイト
        SingletonMonoBehaviour<GameManager>.Instance.CreateTutorialGuide(true);

        yield return null;
    }

    /// <summary>
    /// Runs one action. unit is added to the action-end list even when null, and isBattlePhase
    /// stays true from dispatch until the events have been issued, with the result check stopped
    /// meanwhile.
    /// </summary>
    public virtual IEnumerator BattlePhase(GameBattleUnit unit = null)
    {
        BattleAction.Instance.StopCoroutineResultCheck();

        // 行動終了したキャラリストに格納
        BaseGameBattle.AddBattleActionEndUnit(unit);

        if((unit != null) && (unit.reference != null))
            unit.reference.UpdateSkills();

        BattleAction.Instance.isBattlePhase = true;
        BattleAction.Instance.UpdateCommandByBattle();

        // 全員が行動の場合(マモン)
        if(GameBattle.IsCommandSelectTypeAll) {
            BattleAction.Instance.ResetSelect();
            // All-unit mode resets the selection and awaits the whole action set; per-unit mode
            // runs ExecuteBattleAction for this unit only, without waiting.
            yield return StartCoroutine(GameBattle.ExecuteBattleActionNew());
        }
        // 個別に行動の場合
        else {
            BaseGameBattle.ExecuteBattleAction(unit);
        }

        yield return null;

        // Battle speed applies while events play; BattleEndWaitPhase restores the default speed
        // after its waits.
        Time.timeScale = GameCore.instance.GetBattleSpeed();

        var process = new BattleEventProcess();
        var eve = GameBattleEvent.EventEnd(unit);
        // The end-of-action event for unit is played together with the queued
        // BaseGameBattle.battleEvents.
        process.ExecuteBattleEventAction(BaseGameBattle.battleEvents, eve);
        GameCore.instance.ActiveClick(true);
        // The end-of-event wait runs only when isNonAttacEffectkWait is false (行動非同期 OFF); by
        // default (true) BattleEndWaitPhase starts without waiting for the events.
        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait == false) {
            while(process.IsEnd == false) {
                yield return null;
            }
        }
        yield return null;

        BattleAction.Instance.isBattlePhase = false;
        // Whether or not the events were waited for, the turn-end checks run next.
        GameCore.instance.StartCoroutine(BattleEndWaitPhase(unit));
    }

	/// <summary>
	/// Shows the revive confirmation dialog with input blocked for the frame it is created; no next
	/// phase is started here.
	/// </summary>
	public virtual IEnumerator ConfirmRevive() {
		GameCore.instance.ActiveClick(false);
		ReviveCheckConfirmAction.Create(250);
        yield return null;
        GameCore.instance.ActiveClick(true);
        yield return null;
	}

	/// <summary>
	/// Same as ConfirmRevive but for the reserve revive dialog.
	/// </summary>
	public virtual IEnumerator ConfirmReserveRevive() {

		GameCore.instance.ActiveClick(false);
		ReviveConfirmAction.Create(350);
        yield return null;
        GameCore.instance.ActiveClick(true);
        yield return null;
	}

	/// <summary>
	/// Server call for a reserve revive: coop battles use the battle_server scene, others the
	/// battle scene. On success dead players are restored to full hp and mp as in BattleStart, the
	/// state is saved, and Revive sends the actual revive request.
	/// </summary>
	public virtual IEnumerator ReserveRevive() {

		GameCore.instance.ActiveClick(false);

		yield return null;
		GameApi gameApi = new GameApi();
		if(BaseGameBattle.isCoopBattle) {
            gameApi.AddParam("scene", "battle_server/reserve_revive");
        }
        else {
            gameApi.AddParam("scene", "battle/reserve_revive");
        }
        gameApi.AddParam("game_key", GameValue.gameKey);

        yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		JsonObject result;
        result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.BattleReserveRevive, 0);
        if(result == null)
            yield break;

		yield return null;

		// ドロップなどが無いので、成功したらそのまま続ける
		GameValue.SetDataForUser(result);

		// リザーブ復活なら、死亡キャラを減少中状態にする
		foreach(var unit in BaseGameBattle.GetUnitByDeadPlayers()) {
			unit.nowHp = unit.hp;
			unit.nowMp = unit.mp;
		}
		BaseGameBattle.Save();

		yield return null;
		GameCore.instance.ActiveClick(false);

		GameCore.instance.StartCoroutine(Revive());
	}

	/// <summary>
	/// Sends the revive request, then clears the action-end list so no unit is still marked as
	/// having acted, saves, and re-enters the loop at StandbyPhase.
	/// </summary>
	public virtual IEnumerator Revive() {

		GameCore.instance.ActiveClick(false);

		yield return null;
		GameApi gameApi = new GameApi();
        if(BaseGameBattle.isCoopBattle) {
            gameApi.AddParam("scene", "battle_server/revive");
        }
        else {
            gameApi.AddParam("scene", "battle/revive");
        }
        gameApi.AddParam("game_key", GameValue.gameKey);
        yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		JsonObject result;
        result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.BattleRevive, 0);
        if (result == null)
            yield break;

		yield return null;

		// ドロップなどが無いので、成功したらそのまま続ける
		GameValue.SetDataForUser(result);

		BaseGameBattle.ClearBattleActionEndUnit();
		BaseGameBattle.Save();

		yield return null;
		GameCore.instance.ActiveClick(false);
		
		GameCore.instance.StartCoroutine(StandbyPhase());
	}

    /// <summary>
    /// Ends the battle with a ResultType code. It snapshots the dead count, advances the tutorial
    /// and, in coop, saves and waits for pending effects; TotalDestroyed then leaves early for
    /// ResultTotalDestroyed, which either offers a revive or calls Result again with Lose. Every
    /// other code is sent to the server with the serialized battle, and the response is routed by
    /// battle mode and then by code.
    /// </summary>
    public virtual IEnumerator Result(int type)
    {
        if (BattleAction.Instance != null)
        {
            BattleAction.Instance.StopCoroutineResultCheck();
        }

        // Counted before BaseGameBattle.Load can replace the unit state in the retreat branch.
        BaseGameBattle.playerDeadCount = BaseGameBattle.GetUnitByDeadPlayers().Count;


		GameCore.instance.ActiveClick(false);

        yield return null;


        // In rank battles every child of Main without a BattleAction component is destroyed
        // immediately, leaving only the battle view.
        if (BaseGameBattle.isRankBattle)
        {
            var main = GameCore.instance.Main;
            var objs = CustomGameObject.GetChilds(main);
            foreach (var obj in objs)
            {
                if (obj == null)
                {
                    continue;
                }

                var act = obj.GetComponent<BattleAction>();
                if (act == null)
                {
                    MonoBehaviour.DestroyImmediate(obj);
                }
            }
        }

        yield return SingletonMonoBehaviour<GameManager>.Instance.TutorialNextResult();

        //　【シリアライズ】協力バトル
        //　【シリアライズ】戦闘終了通知

        if (BaseGameBattle.isCoopBattle)
        {

            // If the coop game has already ended, the whole result flow stops here.
            if (BattleAction.Instance.isGameEnd) yield break;

            BattleAction.Instance.EndCloseUpdate();

            yield return BaseGameBattle.AsyncBattleSave();

            yield return BattleEndCorutine();
        }

        // 全滅処理
        if (type == (int)ResultType.TotalDestroyed)
        {
            yield return ResultTotalDestroyed();
            yield break;
        }
        else if (type > (int)ResultType.Retreat)
        {
            if (BattleAction.Instance != null)
            {
                BattleAction.Instance.UpdateQuestEnd();
            }
		}
		// 戦闘撤退
		else {
			BaseGameBattle.Load();
		}
		
		yield return null;
		
		// 勝ったら階層を次に進める
		if(type == (int)ResultType.Win && BaseGameBattle.phase <= BaseGameBattle.phaseMax) {
			// Example: phaseMax 3 and phase 2 gives phase 4, so the save sent below shows every
			// phase passed; a phase already above phaseMax is left as it is.
			BaseGameBattle.phase = BaseGameBattle.phaseMax + 1;
		}

		GameApi gameApi = new GameApi();

        // 【シリアライズ】協力バトル
        if (UserModel.myUser.isCoop) // 野良バトル
        {
            gameApi.AddParam("scene", "battle_server/result");
        }
        else if (UserModel.myUser.isChallengeBattle)
        {
            gameApi.AddParam("scene", "challenge/result");
            gameApi.AddParam("score", BaseGameBattle.score);
        }
        else
        {
            gameApi.AddParam("scene", "battle/result");
        }

        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("dummy1", "wfopwfjkwkfkqwpdfq");
        gameApi.AddParam("dummy2", "oegowjfjwogegjosgr");
        // dummy3 carries the serialized battle state from GenerateSave, taken after the phase
        // change above; the other dummy parameters are fixed strings.
        gameApi.AddParam("dummy3", BaseGameBattle.GenerateSave());
        gameApi.AddParam("dummy4", "hehdqpo@dplw@lgfwe");
        gameApi.AddParam("dummy5", "item:gpkepgfwfslwf");
        gameApi.AddParam("dummy6", "unit:4ge6gwdf1q1dw");
        gameApi.AddParam("dummy7", "flag:fjwpdeqgvpwep");

        yield return StartCoroutine(ExecuteAndNowLoad(gameApi, true));

		// Recorded before the error check so it is already set whichever way the check goes.
		GameRetry.type = type;

		JsonObject result;
        result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.BattleResult, 0);
        if (result == null)
        {
			// On failure input is turned back on before the coroutine stops.
			GameCore.instance.ActiveClick(true);
            yield break;
		}

		yield return null;

        // 【シリアライズ】協力バトル/ランクバトル
        if (BaseGameBattle.isCoopBattle)
        {
            yield return ResultCoop(type, result, gameApi.result);
        }
        else if (BaseGameBattle.isRankBattle || BaseGameBattle.isRankUpBattle)
        {
            yield return ResultRankUp(type, result, gameApi.result);
        }
        else if (BaseGameBattle.isChallengeBattle)
        {
            yield return ResultChallengeBattle(type, result, gameApi.result);
        }
        else if (type == (int)ResultType.Win)
        {
            yield return ResultNormalWin(type, result, gameApi.result);
        }
        else if (type == (int)ResultType.Lose)
        {
            yield return ResultNormalLose(type, result, gameApi.result);
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        }
    }

    /// <summary>
    /// Maps to EndBattleType.Win and hands off to EndBattleForNormal with input blocked.
    /// </summary>
    public virtual IEnumerator WinResult()
    {
        GameCore.instance.ActiveClick(false);
        GameCore.instance.StartCoroutine(EndBattleForNormal((int)EndBattleType.Win));
        yield break;
    }

    /// <summary>
    /// Maps to EndBattleType.Lose and hands off to EndBattleForNormal with input blocked.
    /// </summary>
    public virtual IEnumerator LoseResult()
    {
        GameCore.instance.ActiveClick(false);
        GameCore.instance.StartCoroutine(EndBattleForNormal((int)EndBattleType.Lose));
        yield break;
    }

    public virtual IEnumerator EndBattleForNormal(int type)
	{
		GameCore.instance.ActiveClick(false);

		if (type == (int)EndBattleType.Win) 
		{
			// After a win the dungeon ends once nowSection passes sectionCount, otherwise the
			// lobby for the next section opens. Example: sectionCount 3 and nowSection 4 goes to
			// End; nowSection 3 goes to Lobby.
			if(BaseGameBattle.nowSection > BaseGameBattle.sectionCount)
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().End());
			}
			else
			{
				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
			}
		}
		else if (type == (int)EndBattleType.Lose) //負けて帰る
		{
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		}
		else
		{
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
		}

        yield break;
	}

    /// <summary>
    /// Fast-forwards every drop animation still under DropPanel with PlayLate, then waits 0.8 s and
    /// 0.1 s around a UI refresh; with no children it returns at once. These waits are scaled by
    /// Time.timeScale.
    /// </summary>
    public virtual IEnumerator WaitRemainingDrop()
    {
        // ドロップが残っているならアニメーションを早送りして終了させる
        if (BattleAction.Instance.DropPanel.transform.childCount > 0)
        {
            for (int i = 0; i < BattleAction.Instance.DropPanel.transform.childCount; i++)
            {
                BattleAction.Instance.DropPanel.transform.GetChild(i).GetComponent<BattleDropAction>().PlayLate();
            }

            yield return new WaitForSeconds(0.8f);

            if (BattleAction.Instance != null)
            {
                BattleAction.Instance.UpdateGetUI();
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Applies the server response, runs JunctionForUser, plays the win (type 1) or lose (type 2)
    /// animation until isAnimEnd, then hands off to the union screen; other codes skip the
    /// animation.
    /// </summary>
    public virtual IEnumerator ResultCoop(int type, JsonObject result, string apiResult)
    {
        yield return null;

        GameValue.SetDataForUser(result);

        yield return null;

        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

        if (type == 1)
        {
            var act = BattleWinnerAction.CreateAndPlay(BattleAction.Instance.gameObject);

            SoundManager.Instance.StopBGM();
            while (act.isAnimEnd == false)
            {
                yield return null;
            }
        }
        else if (type == 2)
        {
            var act = BattleLoserAction.CreateAndPlay(BattleAction.Instance.gameObject);

            SoundManager.Instance.StopBGM();
            while (act.isAnimEnd == false)
            {
                yield return null;
            }
        }

        //自分の参加時間が終了していたら、自分の共闘リストの情報をリロードする
        if (XDate.GetRemainedTime(UserModel.myUser.coopEndDate) > 0 && type == 2)
        {
            // Only a loss with remaining time above zero reloads through DataLoad(3); every other
            // case shows the union result built from apiResult.
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(3));
        }
        else {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().Result(type, apiResult, false));
        }
    }

    /// <summary>
    /// Applies the response and returns to the dungeon lobby whatever type is.
    /// </summary>
    public virtual IEnumerator ResultTutorial(int type, JsonObject result, string apiResult)
    {
        GameValue.SetDataForUser(result);

        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

        yield return null;

        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Lobby());
    }

    public virtual IEnumerator ResultRankUp(int type, JsonObject result, string apiResult)
    {
        // Rivals is cleared and prevRank read before SetDataForUser applies the response, so
        // prevRank holds the rank from before this result.
        GameValue.Rivals = null;

        GameValue.prevRank = MasterArenaBattleRankModel.GetMyRankData().rank;

        GameValue.SetDataForUser(result);

        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

        if (type == 1)
        {
            var act = BattleWinnerAction.CreateAndPlay(BattleAction.Instance.gameObject);

            SoundManager.Instance.StopBGM();
            while (act.isAnimEnd == false)
            {
                yield return null;
            }
        }
        else if (type == 2)
        {
            var act = BattleLoserAction.CreateAndPlay(BattleAction.Instance.gameObject);

            SoundManager.Instance.StopBGM();
            while (act.isAnimEnd == false)
            {
                yield return null;
            }
        }

        // Rank-up battles go to RankUpResult only on a win and to the arena top otherwise;
        // ordinary rank battles go to the arena result with apiResult.
        if (BaseGameBattle.isRankUpBattle)
        {
            if (type == 1)
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpResult(type));
            }
            else
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
            }
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Result(type, apiResult));
        }
    }

    /// <summary>
    /// Applies the response, plays the same win or lose animation as the other modes, then always
    /// returns to the arena top.
    /// </summary>
    public virtual IEnumerator ResultChallengeBattle(int type, JsonObject result, string apiResult)
    {
        GameValue.SetDataForUser(result);

        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

        if (type == 1)
        {
            var act = BattleWinnerAction.CreateAndPlay(BattleAction.Instance.gameObject);

            SoundManager.Instance.StopBGM();
            while (act.isAnimEnd == false)
            {
                yield return null;
            }
        }
        else if (type == 2)
        {
            var act = BattleLoserAction.CreateAndPlay(BattleAction.Instance.gameObject);

            SoundManager.Instance.StopBGM();
            while (act.isAnimEnd == false)
            {
                yield return null;
            }
        }

        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().Top());
    }

    /// <summary>
    /// Stops the BGM and resets the dungeon for the end before the win panel plays. info_tips is
    /// kept in InfoTipsWindowAction.temp, the screen fades, and the quest result built from
    /// apiResult starts playing before the fade ends and input returns.
    /// </summary>
    public virtual IEnumerator ResultNormalWin(int type, JsonObject result, string apiResult)
	{
		SoundManager.Instance.StopBGM();

        BaseGameBattle.InitDungeonNormalForEnd();

        // 勝利パネルを素早く表示
        var act = BattleWinnerAction.CreateDungeonAndPlay(GameCore.instance.Main);
        while (act.isAnimEnd == false)
        {
            yield return null;
        }

        InfoTipsWindowAction.temp = result.GetObject("info_tips");

        GameCore.instance.ActiveClick(false);

		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));

		GameCore.instance.Refresh(true);

		yield return null;

		var obj = QuestResultAction.Create(GameCore.instance.Main, 1, apiResult);
		var questAct = obj.GetComponent<QuestResultAction>();

		yield return null;

		questAct.Play();
		yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
		GameCore.instance.ActiveClick(true);
	}

    public virtual IEnumerator ResultNormalLose(int type, JsonObject result, string apiResult)
	{
		GameValue.SetDataForUser(result);
        yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));

        yield return null;

        // If reading info_tips or creating the window throws, LoseResult sends the player home
        // instead of showing the tips.
        try
        {
            InfoTipsWindowAction.Create(GameCore.instance.Main, 500, result.GetObject("info_tips"));
        }
        catch
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().LoseResult());
        }

        yield return null;
        GameCore.instance.ActiveClick(true);
	}

    public virtual IEnumerator ResultTotalDestroyed()
    {
        if (BaseGameBattle.isCoopBattle) // 協力バトル
        {
            // Coop: defeat sound, footer text and a 3 s wait, then the union end screen; no revive
            // is offered.
            SoundManager.Instance.StopBGM();

            SoundManager.Instance.PlaySE(7);
            BattleAction.Instance.UpdateFootText("全滅した…", false);
            yield return new WaitForSeconds(3f);

            yield return null;

            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().End());
            yield break;
        }

		BattleAction.Instance.CommandByAutoOff();

		// Rank and rank-up battles skip the defeat sound, text and wait.
		if(BaseGameBattle.isRankBattle == true || BaseGameBattle.isRankUpBattle == true) {
		} 
		else {
			SoundManager.Instance.StopBGM();
			
			SoundManager.Instance.PlaySE(7);
            BattleAction.Instance.UpdateFootText("全滅した…", false);
			yield return new WaitForSeconds(3f);
			
			yield return null;
		}

		//------------------------
		// 復活確認
        //------------------------
        if(BaseGameBattle.isNormalBattle == true && BaseGameBattle.isContinue == true)
        {
            GameCore.instance.StartCoroutine(ConfirmRevive());
        }
        else {
            GameCore.instance.StartCoroutine(Result((int)ResultType.Lose));
        }
    }

    /// <summary>
    /// Decides after each action whether a turn or phase ends. turnChange is raised when every
    /// living unit has acted, all shown enemies are dead, in all-unit command mode, or on a
    /// wipe-out; phaseChange on clear; wait whenever either is raised or a player's action is
    /// followed by an enemy's. The flags drive the waits, the turn and phase counters, the coop
    /// sync and the turn-end processing, and StandbyPhase starts at the end unless changeCheck is
    /// true and no turn or phase ended.
    /// </summary>
    public virtual IEnumerator BattleEndWaitPhase(GameBattleUnit unit = null, bool changeCheck = false)
    {
        GameCore.instance.ActiveClick(true);

        int compCount = BaseGameBattle.ActionEndCount;
        int unitCount = BaseGameBattle.GetUnitByAlive().Count;

        bool turnChange = false;
        bool wait = false;
        bool phaseChange = false;

        bool isUnitUpdate = false;


        // Example: 4 living units and ActionEndCount 4 gives 4 >= 4, so the turn ends; with 3 it
        // continues unless all shown enemies are dead.
        if (compCount >= unitCount || BaseGameBattle.CheckPlayerWin())
        {
            turnChange = true;
            wait = true;
        }

        if (BaseGameBattle.CheckClear())
        {
            wait = true;
            phaseChange = true;
        }

        // マモンなどは毎回ターン終了
        if (GameBattle.IsCommandSelectTypeAll)
        {
            wait = true;
            turnChange = true;
        }

        // 負け
        if (BaseGameBattle.CheckPlayerLose())
        {
            wait = true;
            turnChange = true;
        }

        bool changePlayerToEnemy = false;

        // 今終了したユニットがnullでないとき
        if (unit != null)
        {
            // 次に行動する奴のリスト
            var battleUnits = BaseGameBattle.GetExecuteDecisionList(1, true);

            // 次の行動者が敵でユーザーだったら出力は必要
            /*
             * MEMO:最後のユーザーの攻撃が終わったらこのコルーチンで終了判定。
                           行動ゲージの更新のためにupdateを呼び出す。
                           ここでそのまま処理を進めると行動ゲージのみが更新されていない時間が一瞬だけ出る。
                           そのため、ここでターンを出力しターンエンド処理(BaseGameBattle.BattleTurnEndProcess(true))を実行する
                           その際にupdateを呼び出して本来のタイミングで行動ゲージを更新する。
            */
            if (battleUnits.Count > 0 && battleUnits[0].isEnemy && unit.isPlayer)
            {
                wait = true;
                changePlayerToEnemy = true;
            }
        }

        if (SingletonMonoBehaviour<GameManager>.Instance.isNonAttacEffectkWait == false)
        {
            // エフェクトを見ないモードなので、ターン出力の待機を避ける
        }
        // 今の行動している奴が獲得演出を呼ばない奴とかだったら待たなくていい
        else if (wait == true)
        {
            // Waits for events, drops and enemy death animations, then restores the default game
            // speed.
            yield return BattleEndCorutine();
            Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
        }


        if (turnChange)
        {
            BaseGameBattle.turn++;
        }
        // エフェクトが出なかったが両方falseで、ターン開始と同時に勝ち確定で終了したときの対策
        else if (wait == true && BaseGameBattle.CheckPlayerWin())
        {
            BaseGameBattle.turn++;
            turnChange = true;
        }

        if (phaseChange)
        {
            BaseGameBattle.phase++;
        }
        else if (wait == true && BaseGameBattle.CheckClear())
        {
            BaseGameBattle.phase++;
            phaseChange = true;
        }

        if (changePlayerToEnemy)
        {
            Time.timeScale = GameCore.instance.GetBattleSpeed();
            // BattleTurnEndProcess(true) handles the player-to-enemy switch at battle speed, and
            // its effects are awaited before the default speed returns.
            BaseGameBattle.BattleTurnEndProcess(true);
            yield return BattleEndCorutine();
            Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
        }

        
        //--------------------------
        // プレイヤーが全員タゲが死んでるモンスターだけだった時
        //--------------------------
        if (turnChange) {
        }
        else if (wait == true && BaseGameBattle.CheckPlayerWin() && !turnChange) {
            BaseGameBattle.turn++;
            turnChange = true;
        }
        //--------------------------

        // 【シリアライズ】協力バトルの情報送信
        if (wait == true && BaseGameBattle.isCoopBattle)
        {
            yield return StartCoroutine(BaseGameBattle.AsyncBattleSave());
            BaseGameBattle.Save();
            yield return StartCoroutine(BaseGameBattle.AsyncBattleServer(
                BattleAction.Instance.SyncUpdateUi, true));
        }



        bool change = false;
		//--------------------------
		// ターン終わり
		//--------------------------
		if (turnChange || phaseChange)
		{
            // Turn end: the end process runs at battle speed, then battleEndChangeWaitTime (scaled
            // by timeScale) and the effects are awaited; the action-end list is cleared and saved
            // so the next turn counts from zero, and isUnitUpdate makes StandbyPhase refresh all
            // units.
            Time.timeScale = GameCore.instance.GetBattleSpeed();

			// ターンエンド処理
			BaseGameBattle.BattleTurnEndProcess(false);

            yield return new WaitForSeconds(SingletonMonoBehaviour<GameManager>.Instance.battleEndChangeWaitTime);

            // ターンエンド処理の演出
            yield return BattleEndCorutine();

            Time.timeScale = GameCore.instance.GetDefaultGameSpeed();

			// 行動終了したキャラリストをクリア
			BaseGameBattle.ClearBattleActionEndUnit();
			BaseGameBattle.Save();
			BattleAction.Instance.PlaySpAllHealEffect();

            // ターンエンド時キャラクターデータを更新する
            isUnitUpdate = true;

            change = true;
		} else if(unit != null) {
            // ターン内でキャラが変わるときは一定間隔待つ
			if((unit.isPlayer && BattleAction.Instance.AutoMode) || unit.isEnemy) {
				if(unit.isPlayer) {
					GameCore.instance.ActiveClick(true);
				}
                float min = SingletonMonoBehaviour<GameManager>.Instance.battleEndUnitChangeWaitTimeMin;
                float max = SingletonMonoBehaviour<GameManager>.Instance.battleEndUnitChangeWaitTimeMax;
                yield return new WaitForSeconds(UnityEngine.Random.Range(min, max));
			}
			
		    // ターンがまたがったらここは呼ばれず、単純にターンの最中にキャラ行動が切り替わるときだけ呼ばれる
		}

        //--------------------------
        // ここが処理の直下になるとキャラ状態が正しくない状態でStandby
        // しているのでフェーズ変更ではないの処理の場合はコールバックを入れて
        // キャラ情報を一番最初に更新してからStandbyPhaseを動かす
        //--------------------------
        if (changeCheck == false || (change == true && changeCheck != false))
        {
            GameCore.instance.ActiveClick(false);
            GameCore.instance.StartCoroutine(StandbyPhase(isUnitUpdate));
        }
    }

    /// <summary>
    /// Waits frame by frame for all event processes, then for remaining drop items, then for enemy
    /// death actions; the checks run in sequence, so a condition is not tested again once passed.
    /// </summary>
    public IEnumerator BattleEndCorutine()
    {
        while (BattleEventProcess.isEndAllProcess == false)
        {
            yield return null;
        }

        while (BattleAction.Instance.IsDropItemRemains() == true)
        {
            yield return null;
        }

        while (BattleAction.Instance.IsEnemysDeadActionEnd() == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Uses an item on party member member. A negative save id aborts and turns input back on. If
    /// the target is dead, the first living player performs the use on it; the command is reset
    /// before and after, events are cleared and played with no end event, and the target's skills
    /// are refreshed.
    /// </summary>
    public IEnumerator ExecuteUseItem(int member, GameItemModel item) 
    {
        GameCore.instance.ActiveClick(false);

        int useId = item.GetSaveUserItemId();
        GameBattleUnit targetUnit = BaseGameBattle.GetUnitByPlayersAndHelper().Find(x => x.partyMember == member);

        if(useId < 0) {
            GameCore.instance.ActiveClick(true);
            yield break;
        }

        yield return null;

        Time.timeScale = GameCore.instance.GetBattleSpeed();

        var usedUnit = targetUnit;
        if (targetUnit.isDead)
        {
            usedUnit = BaseGameBattle.GetUnitByAlivePlayers()[0];
        }
        BaseGameBattle.ResetBattleEvent();
        usedUnit.ResetCommand();
        usedUnit.SetCommand(3, targetUnit.id, useId);
        BaseGameBattle.ExecuteBattleUnitAction(usedUnit);

        var process = new BattleEventProcess();
        process.ExecuteBattleEventAction(BaseGameBattle.battleEvents, null);
        yield return null;
        usedUnit.ResetCommand();

        if((targetUnit != null) && (targetUnit.reference != null))
            targetUnit.reference.UpdateSkills();

        GameCore.instance.ActiveClick(true);
    }
}
