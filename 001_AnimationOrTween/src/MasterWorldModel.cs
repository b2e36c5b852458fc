/*
 * Holds world master records in a static list that Set replaces, and decides which worlds are open
 * or shown. isOpen branches on condition_type: normal worlds unlock when a dungeon or another
 * world is cleared, and the others follow a date range, a weekday or a show-always rule. GetOpens,
 * GetOpensForEvent and GetShowsForEvent filter by type and openness, then reverse the list or sort
 * it by priority. Campaign, event and order lookups go through other model classes by this world's
 * id, so those lists need loading first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterWorldModel : CommonModel {
  /// <summary>
  /// 1.通常
  /// 2.特別
  /// </summary>
  static public class DefineType {
    public const int NORMAL = 1;
    public const int SPECIAL = 2;
  }
  /// <summary>
  /// 開催条件.
  /// </summary>
  static public class DefineConditionType {
    public const int NORMAL = 2;
    public const int NORMAL2 = 3;
    public const int TIME = 4;
    public const int WEEK = 5;
    public const int GUERRILLA1 = 6;
    public const int GUERRILLA2 = 7;
    public const int ALWAYS_SHOW = 8;
  }
  // 開催条件 (DefineConditionType と同じ値。鍵・チケットのワールドは常時表示)
  public enum CONDITION_TYPE {
    IS_EVENT = DefineConditionType.TIME,
    IS_DAILY = DefineConditionType.WEEK,
    IS_GUERRILLA = DefineConditionType.GUERRILLA1,
    IS_GUERRILLA_EX = DefineConditionType.GUERRILLA2,
    IS_NUM_KEY_QUEST = DefineConditionType.ALWAYS_SHOW,
  }
  public enum ConditionType {
    AnyItem = DefineConditionType.ALWAYS_SHOW,
  }
  static public class EntryConditionType {
    public const int ItemTicket = DefineConditionType.ALWAYS_SHOW;
  }
  public MasterWorldModel(object jsonString) {
    jsonObject = new JsonObject(jsonString);
  }
  
  private static List<MasterWorldModel> list = new List<MasterWorldModel>();
  
  public static MasterWorldModel Find(Predicate<MasterWorldModel> match) {
    return list.Find(match);
  }

  public static List<MasterWorldModel> FindAll(Predicate<MasterWorldModel> match) {
    return list.FindAll(match);
  }

  public static List<MasterWorldModel> GetOpens() {
    // Copies the FindAll result and reverses it, so the world defined last comes first.
    List<MasterWorldModel> opens = new List<MasterWorldModel>(FindAll(x => x.isOpen && x.type == DefineType.NORMAL));
    opens.Reverse();
    return opens;
  }

  public static List<MasterWorldModel> GetOpensForEvent() {
    // The type must lie from SPECIAL (2) through ALWAYS_SHOW (8) inclusive, so type 1 is excluded;
    // GetShowsForEvent uses the same range.
    List<MasterWorldModel> worlds = new List<MasterWorldModel>(FindAll(x => x.isOpen && DefineType.SPECIAL <= x.type && x.type <= DefineConditionType.ALWAYS_SHOW));
    worlds.Reverse();
    return worlds;
  }

  public static List<MasterWorldModel> GetShowsForEvent() {
    List<MasterWorldModel> worlds = new List<MasterWorldModel>(FindAll(x => x.isShow && DefineType.SPECIAL <= x.type && x.type <= DefineConditionType.ALWAYS_SHOW));
    // Sorting ascending and then reversing gives descending priority, so 1, 5, 3 becomes 5, 3, 1;
    // List.Sort is unstable, so equal priorities have no guaranteed order.
    worlds.Sort((x, y) => (x.priority - y.priority));
    worlds.Reverse();
    return worlds;
  }

  public static void Set(object jsonString) {
    list = new List<MasterWorldModel>();
    JsonObject jsonObject = new JsonObject(jsonString);
    if (jsonObject == null) return;
    List<object> array = jsonObject.GetList();
    for (int i = 0; i < array.Count; i++) {
      list.Add(new MasterWorldModel(array[i]));
    }
  }

  public int type {
    get {
      return jsonObject.GetInt("type");
    }
  }

  public int clearId {
    get {
      return jsonObject.GetInt("clear_id");
    }
  }

  public int conditionType {
    get {
      return jsonObject.GetInt("condition_type");
    }
  }

  public int conditionId {
    get {
      return jsonObject.GetInt("condition_id");
    }
  }

  public string detail {
    get {
      return jsonObject.GetString("detail");
    }
  }

  public string banner {
    get {
      return jsonObject.GetString("banner");
    }
  }
  
  public int extendValue {
    get {
      return jsonObject.GetInt("extend_value");
    }
  }
  
  public int priority {
    get {
      return jsonObject.GetInt("priority");
    }
  }
  
  public int mark {
    get {
      return jsonObject.GetInt("mark");
    }
  }

  public string startDate {
    get {
      return jsonObject.GetString("start_date");
    }
  }
  public string endDate {
    get {
      return jsonObject.GetString("end_date");
    }
  }
  //ゲリラ系クエストかどうか
  public bool isGuerrilla {
    get {
      if (conditionType == DefineConditionType.GUERRILLA1 ||
          conditionType == DefineConditionType.GUERRILLA2)
      {
        return true;
      }
      return false;
    }
  }

  public bool isNew {
    get {
      if (isOpen) {
        // New means open with none of its open dungeons cleared; a world with no open dungeons
        // also counts as new.
        return GetOpenDungeon().FindAll(x => x.isClear).Count == 0;
      }
      return false;
    }
  }

  public bool isOpen {
    get {
      //通常ワールド
      if (conditionType == DefineConditionType.NORMAL) {
        // A condition id below 1 means there is no prerequisite. Otherwise the prerequisite
        // dungeon must exist and be cleared, and a missing dungeon keeps the world closed.
        if (conditionId < 1) {
          return true;
        }
        var ww = MasterDungeonModel.Find(x => x.id == conditionId);
        if (ww == null) {
          return false;
        }
        return ww.isClear;
      }

      //通常ワールド
      else if (conditionType == DefineConditionType.NORMAL2) {
        if (conditionId < 1) {
          return true;
        }
        // Looks up another world by id and uses its isClear, meaning that world's clear quest.
        var ww = Find(x => x.id == conditionId);
        if (ww == null) {
          return false;
        }
        return ww.isClear;
      }
      //日付制御（期間）
      else if (conditionType == DefineConditionType.TIME) {
        return XDate.IsOpen(startDate, endDate);
      }
      //日付制御（曜日）
      else if (conditionType == DefineConditionType.WEEK) {
        // A condition id of -1 opens the world on every day; any other value must equal the
        // current weekday from XDate.NowWeek.
        return (conditionId == -1) || (conditionId == XDate.NowWeek);
      }
      //ゲリラクエ
      else if (conditionType == DefineConditionType.GUERRILLA1 ||
               conditionType == DefineConditionType.GUERRILLA2)
      {
        // Guerrilla worlds use the same weekday test here; whether a session is running is checked
        // separately by isOpenGuerrilla.
        return (conditionId == -1) || (conditionId == XDate.NowWeek);
      }
      else if (conditionType == DefineConditionType.ALWAYS_SHOW) {
        return true;
      }
      else {
        // Condition types outside 2 to 8, such as 1, are treated as closed.
        return false;
      }
    }
  }

  //ゲリラクエストで開催しているかどうか.
  public bool isOpenGuerrilla {
    get {
      if (conditionType == DefineConditionType.GUERRILLA1 ||
          conditionType == DefineConditionType.GUERRILLA2)
      {
        // Open only when the user's current guerrilla number for this condition type and extend
        // value is positive.
        var guerrillaNo = UserModel.myUser.GetNowGuerrillaNo(conditionType, extendValue);
        return 0 < guerrillaNo;
      }
      return false;
    }
  }
  
  public InfoCampaignModel campaign {
    get {
      return InfoCampaignModel.GetOpenCampaign(id);
    }
  }
  
  public float sRankRate {
    get {
      // 補正なしなら1.0
      if (campaign != null) {
        // The campaign's stone rate is added to 1, so a rate of 0.5 gives 1.5. Each read of
        // campaign runs a new lookup.
        return 1.0f + campaign.stoneRate;
      }
      return 1.0f;
    }
  }
  
  public string campaignLabel {
    get {
      if (campaign != null) {
        return campaign.detail;
      }
      return string.Empty;
    }
  }
  
  public bool isShow {
    get {
      //いつでも表示していいやつ
      if (conditionType == DefineConditionType.ALWAYS_SHOW)
      {
        return true;
      }
      else
      {
        return isOpen;
      }
    }
  }
  
  public UIAtlas atlas {
    get {
      // The atlas name comes from mark, so mark 12 gives "banner_12"; CreateAtlas is called again
      // on every access.
      GameObject go = GameCore.instance.CreateAtlas("banner_" + jsonObject.GetInt("mark"), false);
      if (go == null) {
        return null;
      }
      return go.GetComponent<UIAtlas>();
    }
  }
  
  public bool isClear {
    get {
      // Cleared only when a quest record exists for clear_id and its clear flag is set.
      UserQuestModel uqm = UserQuestModel.GetByMasterQuestId(clearId);
      return uqm != null && uqm.clear;
    }
  }

  public List<MasterDungeonModel> GetOpenDungeon() {
    // Open dungeons belonging to this world, reversed so the last one defined comes first.
    var list = new List<MasterDungeonModel>(MasterDungeonModel.FindAll(x => x.isOpen && x.masterWorldId == id));
    list.Reverse();
    return list;
  }

  public MasterEventModel masterEvent {
    get {
      // Matches an event of type 13 whose value is this world's id.
      return MasterEventModel.Find(x => x.type == 13 && x.value == id);
    }
  }
  
  public List<MasterOrderModel> GetOpenOrder() {
    var list = new List<MasterOrderModel>();
    // Without a matching event an empty list is returned; otherwise that event's orders, reversed.
    if (masterEvent != null) {
      list = new List<MasterOrderModel> (MasterOrderModel.FindAll (x => x.masterEventId == masterEvent.id));
      list.Reverse();
    }
    return list;
  }

}
