/*
 * Drives the dungeon screens as coroutines: each step turns ActiveClick off, does its work with
 * frame yields or a fade in between, and turns it back on. Lobby and the window methods only build
 * UI. End asks the server to close the run, stores the played dungeon in shared static state, and
 * then either shows the result screen or hands over to Route. Route reads that stored dungeon and
 * the user flags to choose between going home and reopening the world's dungeon list.
 */
using System.Collections;
using UnityEngine;

public class BaseDungeonController : CommonController {
  public virtual IEnumerator Lobby() {
    GameCore.instance.ActiveClick(false);
    // The fade out is awaited before Refresh, so the old screen is cleared while hidden; FadeEnd
    // runs only after the lobby exists.
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
    GameCore.instance.Refresh();
    yield return null;
    // Dungeon battle state is initialised before the lobby object is created.
    BaseGameBattle.InitDungeonBegin();
    yield return null;
    DungeonLobbyAction.Create(GameCore.instance.Main, 1);
    yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
    GameCore.instance.ActiveClick(true);
  }

  public virtual IEnumerator Info(int masterDungeonId) {
    GameCore.instance.ActiveClick(false);
    yield return null;
    DungeonInfoWindowAction.Create(GameCore.instance.Main, 3500, masterDungeonId);
    yield return null;
    GameCore.instance.ActiveClick(true);
  }

  public virtual IEnumerator EndConfirm() {
    GameCore.instance.ActiveClick(false);
    yield return null;
    DungeonEndAction.Create(GameCore.instance.Main, 3500);
    yield return null;
    GameCore.instance.ActiveClick(true);
  }

  public IEnumerator End() {
    GameCore.instance.ActiveClick(false);
    var gameApi = new GameApi();
    gameApi.AddParam("scene", "dungeon/end");
    gameApi.AddParam("game_key", GameValue.gameKey);
    yield return StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi, true));
    // A null result makes End re-enable clicks and stop, so no dungeon state below is touched.
    JsonObject result = CheckErrorStatusAndMaintenance(gameApi, GameRetry.RetryStatus.DungeonEnd);
    if (result == null) {
      GameCore.instance.ActiveClick(true);
      yield break;
    }

    yield return null;
    // Copies the finished dungeon to the result screen and to GameWorld, where Route reads it
    // later.
    DungeonResultAction.masterDungeon = BaseGameBattle.masterDungeon;
    GameWorld.lastChallengeDungeon = BaseGameBattle.masterDungeon;
    // True when any continue was used: a continueCount of 2 gives true, 0 gives false.
    GameBattle.isContinueResult = BaseGameBattle.continueCount > 0;
    yield return null;
    // JunctionForUser is awaited before SetDataForUser writes the same response into user state.
    yield return GameCore.instance.StartCoroutine(GameData.JunctionForUser(result));
    GameValue.SetDataForUser(result);
    if (result.GetBool("clear_flag")) {
      GameCore.instance.ActiveClick(false);
      yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeStart(9001));
      GameCore.instance.Refresh(true);
      yield return null;
      GameCore.instance.PlayBGM(GameValue.bgmMenu);
      var obj = DungeonResultAction.Create(GameCore.instance.Main, 1, gameApi.result);
      var act = obj.GetComponent<DungeonResultAction>();
      yield return GameCore.instance.StartCoroutine(GameCore.instance.FadeEnd());
      act.Play();
      yield return null;
      GameCore.instance.ActiveClick(true);
    }
    else {
      // A run without clear_flag shows no result screen; routing starts on the DungeonController
      // from LoadC as a separate coroutine.
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<DungeonController>().Route());
    }
  }

  public IEnumerator Route() {
    if (GameWorld.lastChallengeDungeon != null) {
      // clearDungeonId is set from the last dungeon only when isFirstClear is set.
      if (GameWorld.isFirstClear) {
        GameWorld.clearDungeonId = GameWorld.lastChallengeDungeon.id;
      }

      MasterWorldModel master_world = GameWorld.lastChallengeDungeon.masterWorld;
      if (UserModel.myUser.isOverItem) {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
      }
      else {
        // For condition types 6 and 7, a GetNowGuerrillaNo of zero or less sends the user home and
        // ends here, so the unit check below is skipped.
        if (master_world.conditionType == 6 || master_world.conditionType == 7) {
          int no = UserModel.myUser.GetNowGuerrillaNo(master_world.conditionType, master_world.extendValue);
          if (no <= 0) {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
            yield return null;
            yield break;
          }
        }

        if (UserModel.myUser.isOverUnit) {
          GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
        }
        else {
          GameValue.selectWorld = GameWorld.lastChallengeDungeon.masterWorldId;
          // Reached only when no home condition holds; selectWorld is set first so the world
          // screen opens on this dungeon's world.
          GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Dungeon());
        }
      }
    }
    else {
      GameCore.instance.StartCoroutine(GameCore.instance.LoadC<HomeController>().MainFromNonTitle());
    }

    yield return null;
  }
}
