/*
 * Runs the cooperative battle flow as coroutines, most of which call one battle_server or tutorial
 * endpoint through GameApi and CommonController.ExecuteAndNowLoad. A typical path is DataLoad to
 * List, one of the Execute overloads to BattleStart, the battle, then End, which calls DataLoad(3)
 * to go back to the list. Responses pass CheckErrorStatusAndMaintenance; a null result stops the
 * coroutine, and successful ones are written into GameValue user and master data before the next
 * screen starts. Next steps are started on GameCore.instance rather than on this controller, and
 * ActiveClick is switched off at the start of most steps and back on when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleUnionController : CommonController {
  /// <summary>
  /// selectType is passed through List to CoopListAction; End and ExecuteSendHelp use 3.
  /// </summary>
  public IEnumerator DataLoad(int selectType = 1) {
    // Clears the previous battle's static instance before the list data is loaded.
    BattleAction.Instance = null;
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/data_load");
    gameApi.AddParam("game_key", UserModel.myUser.gameKey);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.CoopDataLoad);
    if (result == null) {
      yield break;
    }

    yield return null;
    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    GameValue.SetDataForMaster(result);
    yield return null;
    // List runs as an independent coroutine on GameCore, so this one ends without waiting for it.
    GameCore.instance.StartCoroutine(List(selectType));
  }

  public IEnumerator SearchRoom(string key, GameCore.CallbackAndParam callback = null) {
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/search_room");
    gameApi.AddParam("game_key", UserModel.myUser.gameKey);
    gameApi.AddParam("key", key);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    var result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
    if (result == null) {
      yield break;
    }
    
    yield return null;
    GameCore.instance.ActiveClick(true);
    // The callback gets the response before SetDataForMaster runs, so master data it reads is
    // still the previous state.
    if (callback != null) {
      callback(result);
    }
    yield return null;
    GameValue.SetDataForMaster(result);
  }

  public IEnumerator List(int selectType = 1) {
    GameCore.instance.ActiveClick(false);
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
    GameCore.instance.Refresh();
    yield return null;
    CoopListAction.Create(GameCore.instance.Main, selectType, 1);
    SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
    // Users on their first coop visit go into the tutorial, whose steps switch ActiveClick back
    // on; everyone else gets clicks back here.
    if (UserModel.myUser.isFirstForCoop) {
      // 初参加チュートリアル
      StartCoroutine(First());
    }
    else {
      GameCore.instance.ActiveClick(true);
    }
  }

  public IEnumerator Execute(CoopMasterEventModel coop) {
    GameCore.instance.ActiveClick(false);
    // troops is an underscore-separated list of enemy ids; each id is matched in MasterEnemyModel
    // by comparing it as a string.
    var troops = coop.troops.Split('_');
    var masterEnemyList = new List<Dictionary<string, int>>();
    // no numbers only the enemies that were found, starting at 1. For troops "10_99_20" with 99
    // not found, the list holds ids 1 and 2 with the fixedHp of enemies 10 and 20, and 99 is only
    // logged.
    int no = 1;
    foreach (var s in troops) {
      var masterEnemy = MasterEnemyModel.Find(x => x.id.ToString() == s);
      if (masterEnemy != null) {
        var data = new Dictionary<string, int> {
          { "id", no },
          { "max_hp", masterEnemy.fixedHp }
        };
        masterEnemyList.Add(data);
        no++;
      }
      else {
        Debug.Log("Error");
      }
    }

    // The enemy list becomes JSON, is encrypted, and the encrypted text is URL-escaped before it
    // goes out as the data parameter.
    var json = JsonObject.JsonEncode(masterEnemyList);
    json = CustomString.EncryptString(json);
    json = WWW.EscapeURL(json);
    // Each Execute overload calls BattleDataRefresh before its request.
    BaseGameBattle.BattleDataRefresh();
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/begin");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("coop_master_event_id", coop.id);
    gameApi.AddParam("data", json);
    gameApi.AddParam("select_number", GameValue.selectParty);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.None);
    if (result == null) {
      yield break;
    }

    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    GameValue.SetDataForMaster(result);
    // The battle screen starts on the controller from LoadC; this coroutine ends here.
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().BattleStart(true, coop));
  }

  public IEnumerator Execute(CoopGameHelpModel help) {
    GameCore.instance.ActiveClick(false);
    BaseGameBattle.BattleDataRefresh();
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/entry");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("room_id", help.id);
    gameApi.AddParam("select_number", GameValue.selectParty);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.None);
    if (result == null) {
      yield break;
    }
    
    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    GameValue.SetDataForMaster(result);
    yield return null;
    // error_mode 0 means the join succeeded; 1 and 2 each show their own warning, and any other
    // value shows a general one.
    int error_mode = result.GetInt("error_mode");
    if (error_mode == 0) {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().BattleStart(true, help.coop));
    }
    else {
      GameCore.instance.ActiveClick(true);
      if (error_mode == 1) {
        WarningAction.CreateSingle("参加エラー", "バトルは既に終了しています", "閉じる", 2000);
      }
      else if (error_mode == 2) {
        WarningAction.CreateSingle("参加エラー", "参加人数がオーバーしており\n参加できませんでした", "閉じる", 2000);
      }
      else {
        WarningAction.CreateSingle("参加エラー", "バトルに参加できませんでした", "閉じる", 2000);
      }
      // After a failed join the coop list is reloaded, but only if its window still exists.
      if (CoopListAction.instance != null) {
        CoopListAction.instance.StartCoroutine(CoopListAction.instance.ReloadList());
      }
    }
  }

  public IEnumerator Execute(CoopGameHistoryModel history) {
    GameCore.instance.ActiveClick(false);
    BaseGameBattle.BattleDataRefresh();
    var gameApi = new GameApi();
    // Re-enters a room from history through the retry endpoint; unlike the help overload it reads
    // no error_mode.
    gameApi.AddParam("scene", "battle_server/retry");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("room_id", history.id);
    gameApi.AddParam("select_number", GameValue.selectParty);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.None);
    if (result == null) {
      yield break;
    }

    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    GameValue.SetDataForMaster(result);
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().BattleStart(true, history.coop));
  }

  /// <summary>
  /// openHelp lets callers skip the help window; coopMasterEvent is passed to InitDungeon with the
  /// Coop type.
  /// </summary>
  public IEnumerator BattleStart(bool openHelp = true, CoopMasterEventModel coopMasterEvent = null) {
    GameCore.instance.ActiveClick(false);
    // The loading indicator stays on from here until just before FadeEnd, across setup and the
    // server sync.
    GameCore.instance.ActiveNowLoad(true, "読み込み中");
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
    GameCore.instance.Refresh(true);
    yield return null;
    var battleAction = BattleAction.Create(GameCore.instance.Main, 1);
    SoundManager.Instance.StopBGM();
    BaseGameBattle.InitDungeon(BaseGameBattle.InitType.Coop, coopMasterEvent);
    var act = battleAction.GetComponent<BattleAction>();
    act.Init();
    // SettingDepth is skipped when the battle instance already reports the game as ended.
    if (!BattleAction.Instance.isGameEnd) {
      act.SettingDepth();
    }

    act.UpdateBg();
    act.GenerateUnitsForEnemies();
    // Unit slots 1 to 5 are updated in turn before the rest of the UI.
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
    // When enemies appear at start, their panel is set to full alpha and the battle BGM starts,
    // then the gained-items UI is updated again a frame later.
    if (BaseGameBattle.CheckAppearEnemy()) {
      act.UpdateAlphaByEnemyPanel(1f);
      BaseGameBattle.PlayBgm();
      yield return null;
      act.UpdateGetUI();
    }

    yield return GameCore.instance.CorRefresh();
    yield return GameBattle.PreLoadEffectAtlas();
    yield return null;
    // Waits for the battle server sync, with SyncUpdateUi as its UI hook, before the screen fades
    // in.
    yield return BaseGameBattle.AsyncBattleServer(BattleAction.Instance.SyncUpdateUi);
    GameCore.instance.ActiveNowLoad(false, "読み込み中");
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
    // A reserved continue status of 1 sets every dead player unit back to full hp and mp, saves,
    // and goes to Revive instead of the standby phase.
    if (UserModel.myUser.dungeonReserveContinueStatus == 1) {
      foreach (var unit in BaseGameBattle.GetUnitByDeadPlayers()) {
        unit.nowHp = unit.hp;
        unit.nowMp = unit.mp;
      }

      BaseGameBattle.Save();
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Revive());
    }
    else {
      // The help window opens only when coopHelpMode is 0 and openHelp is true; standby starts
      // either way.
      if (UserModel.myUser.coopHelpMode == 0) {
        if (openHelp) {
          GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().SendHelp());
        }
      }

      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().StandbyPhase());
    }
  }

  public virtual IEnumerator EndConfirm() {
    GameCore.instance.ActiveClick(false);
    yield return null;
    BattleCoopEndConfirmAction.Create(GameCore.instance.Main, 7000);
    yield return null;
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator End() {
    GameCore.instance.ActiveClick(false);
    // In a coop battle that is still running, EndCloseUpdate is called before the end request.
    if (BaseGameBattle.isCoopBattle && BattleAction.Instance != null && !BattleAction.Instance.isGameEnd) {
      BattleAction.Instance.EndCloseUpdate();
    }

    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/end");
    gameApi.AddParam("game_key", GameValue.gameKey);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    var result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.None);
    if (result == null) {
      yield break;
    }

    yield return null;
    if (BattleAction.Instance != null) {
      // isGameEnd is set only after the server accepted the end, so a failed request leaves it as
      // it was.
      BattleAction.Instance.isGameEnd = true;
    }

    DungeonResultAction.masterDungeon = BaseGameBattle.masterDungeon;
    GameWorld.lastChallengeDungeon = BaseGameBattle.masterDungeon;
    yield return null;
    yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
    GameValue.SetDataForUser(result);
    // Returns to the coop list through DataLoad with selectType 3.
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(3));
  }

  public IEnumerator CoopConfirm(int mode, object obj) {
    GameCore.instance.ActiveClick(false);
    var main = CoopConfirmAction.Create(GameCore.instance.Main, mode, obj, 220);
    // The window is created inactive and enabled a frame later, so it first shows on the next
    // frame; CoopCode does the same.
    main.SetActive(false);
    yield return null;
    main.SetActive(true);
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator CoopCode(GameCore.CallbackAndParam callback) {
    GameCore.instance.ActiveClick(false);
    var main = CoopCodeAction.Create(callback, 2200);
    main.SetActive(false);
    yield return null;
    main.SetActive(true);
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator SendHelp() {
    CoopHelpWindowAction.Create(GameCore.instance.Main, 1000);
    yield return null;
  }

  /// <summary>
  /// type 2 asks everyone and type 1 asks friends; any other type shows no dialog but still passes
  /// coop_user_action on. roomId 0 means no list reload from the dialog.
  /// </summary>
  public IEnumerator ExecuteSendHelp(int type, int roomId = 0) {
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/send_help");
    gameApi.AddParam("type", type);
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("room_id", roomId);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    var result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
    if (result == null) {
      // The failure dialog is not shown during maintenance.
      if (!GameApi.isMaintenance) {
        WarningAction.CreateSingle("援護依頼エラー", "援護依頼できませんでした", "閉じる", 10000);
      }
      
      yield break;
    }

    yield return null;
    Debug.Log(roomId);
    if (type == 2) {
      WarningAction.CreateSingle("援護依頼", "全体に援護依頼しました！", "閉じる", () =>
      {
        // With a nonzero roomId the dialog's callback reloads the coop list through DataLoad(3).
        if (roomId != 0) {
          GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(3));
        }
      }, 2000);
    }
    else if (type == 1) {
      WarningAction.CreateSingle("援護依頼", "フレンドに援護依頼しました！", "閉じる", () =>
      {
        if (roomId != 0) {
          GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(3));
        }
      }, 2000);
    }

    yield return null;
    UserModel.myUser.SetCoopUserAction(result.GetObject("coop_user_action"));
    yield return null;
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator RecoveryCp(GameCore.CallbackAndParam callback = null) {
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/recovery_cp");
    gameApi.AddParam("game_key", GameValue.gameKey);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    var result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
    if (result == null) {
      if (!GameApi.isMaintenance) {
        WarningAction.CreateSingle("回復失敗", "回復ができませんでした", "閉じる", 10000);
      }
      
      yield break;
    }

    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    GameValue.SetDataForMaster(result);
    yield return null;
    // The callback runs after both data updates, so it sees the refreshed values; AddMessage uses
    // the same order.
    if (callback != null) {
      callback(result);
    }
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator AddMessage(string message, GameCore.CallbackAndParam callback = null) {
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/add_message");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("message", message);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    var result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
    if (result == null) {
      if (!GameApi.isMaintenance) {
        WarningAction.CreateSingle("送信失敗", "メッセージが送れませんでした", "閉じる", 10000);
      }
      
      yield break;
    }
    
    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    GameValue.SetDataForMaster(result);
    yield return null;
    if (callback != null) {
      callback(result);
    }
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator AfterResult(int type, int roomId) {
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/result");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("room_id", roomId);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    var result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
    if (result == null) {
      if (!GameApi.isMaintenance) {
        WarningAction.CreateSingle("通信エラー", "リザルト確認ができませんでした", "閉じる", 10000);
      }
      
      yield break;
    }
    
    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
    yield return null;
    // The raw response text, not the parsed object, is handed to Result with afterFlag set.
    GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().Result(type, gameApi.result, true));
    yield return null;
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator Result(int type, string data, bool afterFlag = false) {
    GameCore.instance.ActiveClick(false);
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
    GameCore.instance.Refresh(true);
    yield return null;
    SoundManager.Instance.PlayBGM(GameValue.bgmMenu);
    var obj = CoopResultAction.Create(GameCore.instance.Main, 1, type, data, afterFlag);
    var act = obj.GetComponent<CoopResultAction>();
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
    GameCore.instance.ActiveClick(true);
    // Only type 1 plays the result animation; other types just show the screen.
    if (type == 1) {
      act.Play();
    }
  }

  /// <summary>
  /// Leaves ActiveClick alone and calls callback only on success; on failure it logs the raw
  /// response and returns.
  /// </summary>
  public IEnumerator ServerExecute(string data, GameCore.Callback callback) {
    GameApi gameApi = new GameApi();
    gameApi.AddParam("scene", "battle_server/execute");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("data", data);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    JsonObject obj = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.BattleExecute);
    if (obj == null) {
      Debug.Log(gameApi.result);
      yield break;
    }

    yield return null;
    callback();
  }

  public IEnumerator First() {
    GameCore.instance.ActiveClick(false);
    yield return null;
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "tutorial/first_access");
    gameApi.AddParam("game_key", GameValue.gameKey);
    gameApi.AddParam("type", "coop");
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    // The indicator is switched on only after the request returns, and off again on both exits.
    GameCore.instance.ActiveNowLoad(true, "通信中...");
    var result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
    if (result == null) {
      GameCore.instance.ActiveNowLoad(false, "通信中...");
      yield break;
    }

    yield return null;
    GameValue.SetDataForUser(result);
    yield return null;
    // Waits for the tutorial window to be created before the indicator is hidden.
    yield return GameCore.instance.StartCoroutine(TutorialFarst());
    GameCore.instance.ActiveNowLoad(false, "通信中...");
  }

  // チュートリアル
  public IEnumerator TutorialFarst() {
    GameCore.instance.ActiveClick(false);
    yield return null;
    TutorialFirstAccessAction.Create(1000, "tutorial_coop");
    GameCore.instance.ActiveClick(true);
  }
}
