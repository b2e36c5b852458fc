/*
 * Decides when to prompt for a store review after a dungeon clear, using a static flag shared
 * between steps. CheckStoreReview sets the flag when the updated dungeon is in the configured id
 * list and cleared, unless the reward was already taken. CheckStartStoreReview then starts the
 * coroutine, which waits for fades and windows to close before showing the prompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class StoreReviewModel {
  // ストアレビュー表示フラグ
  public static bool enableStoreReview = false;

  public static void CheckStoreReview(UserDungeonModel data, UserDungeonModel now) {
    Debug.Log(UserFlagModel.IsGetStoreReviewReward());
    if (UserFlagModel.IsGetStoreReviewReward()) {
      return;
    }

    string ids = MasterDefineModel.GetStoreReviewRewordConditionIds();
    // The ids are compared as strings, so "10,25" matches dungeon 25; an entry with surrounding
    // spaces would not match.
    string[] strArray = ids.Split(new char[] { ',' });
    foreach (string s in strArray) {
      if (data.masterDungeonId.ToString() == s) {
        if (data.isClear) {
          enableStoreReview = true;
        }
      }
    }

    if (!enableStoreReview) {
      return;
    }
  }

  public static void CheckStartStoreReview() {
    if (enableStoreReview == true)
    {
      // StartCoroutine runs the coroutine up to its first yield before returning, so the flag
      // check inside still sees true before it is cleared here.
      GameCore.instance.StartCoroutine(StartStoreReview());
      enableStoreReview = false;
    }
  }

  public static IEnumerator StartStoreReview() {
    if (!enableStoreReview){
      yield break;
    }
    if(!GameManager.Instance.isEnableMissionClear){
      yield break;
    }

    // Waits two frames, then until no fade is running and no window is shown.
    yield return null;
    yield return null;

    yield return new WaitUntil(() => !GameCore.instance.isFade());
    yield return new WaitUntil(() => !IsShowWait());

    WarningAction.CreateForStoreReview(0);
  }
  //最近表示中のクエストクリア演出が終わるまで処理を待つ
  //とりあえずはWindowで判定してみる
  private static bool IsShowWait() {
    return GameCore.instance.IsShowAnyWindow();
  }
  //これはレビューの確認ウィンドウではなく、
  //正しく石がもらえたことを報告する。
  public static void CreateStoreReviewRewardConfirm() {
    string message = "魔王石 " + CustomString.ToGreen(MasterDefineModel.GetStoreReviewRewordStone().ToString()) + "個\n\n";
    message += "を受け取りました。";
    
    WarningAction.CreateSingle("ストアレビュー報酬", message, "閉じる", 7000);
  }

  public static string GetDetail0() {
    return MasterDefineModel.GetValueToString("REVIEW_DETAIL_DUNGEON_CLEAR");
  }

  public static string GetDetail1() {
    return MasterDefineModel.GetValueToString("REVIEW_DETAIL_MENU");
  }
}
