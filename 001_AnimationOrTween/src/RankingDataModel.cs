/*
 * Parses one ranking response into a single model and splits its arrays into static lists for
 * battle rank, user status, party and unit entries. GetUserRankingDatas joins those lists by user
 * id into a UserRankingDatas value, whose member ids resolve to units through the unit list. The
 * static lists start as null and the lookup helpers loop over them directly, so Set must run
 * before any lookup. Each Set overwrites every list, so data from an earlier response is not kept.
 */
using System;
using System.Collections.Generic;

public class RankingDataModel : CommonModel {
  public RankingDataModel (JsonObject json) {
    jsonObject = json;
  }

  //フレ(FREND)
  public struct UserRankingDatas
  {
    public JsonObject userArenaBattleRank;
    public JsonObject userStatus;
    public JsonObject userArenaParty;

    public int userId;
    public int rankingNum;

    public string GetUserName() {
      if (userStatus != null) {
        return userStatus.GetString("name");
      }
      return string.Empty;
    }

    public int ArenaRank() {
      if (userArenaBattleRank != null) {
        return userArenaBattleRank.GetInt("rank");
      }
      return 0;
    }

    public int ArenaRankPoint() {
      if (userArenaBattleRank != null) {
        return userArenaBattleRank.GetInt("now_point");
      }
      return 0;
    }

    /// <summary>
    /// Party slot unit ids, or 0 when the user has no party record.
    /// </summary>
    public int _member_1 { get { return userArenaParty == null ? 0 : userArenaParty.GetInt("member_1"); } }
    public int _member_2 { get { return userArenaParty == null ? 0 : userArenaParty.GetInt("member_2"); } }
    public int _member_3 { get { return userArenaParty == null ? 0 : userArenaParty.GetInt("member_3"); } }
    public int _member_4 { get { return userArenaParty == null ? 0 : userArenaParty.GetInt("member_4"); } }

    /// <summary>
    /// Returns exactly four entries in slot order; an entry is null when no unit in the unit list
    /// has that id.
    /// </summary>
    public List<GameUnitModel> GetUnitList() {
      List<GameUnitModel> unitList = new List<GameUnitModel>();
      unitList.Add(RankingDataModel.UserArenaUnit(_member_1));
      unitList.Add(RankingDataModel.UserArenaUnit(_member_2));
      unitList.Add(RankingDataModel.UserArenaUnit(_member_3));
      unitList.Add(RankingDataModel.UserArenaUnit(_member_4));
      return unitList;
    }

    public GameUnitModel LeaderUnit() {
      return RankingDataModel.UserArenaUnit(_member_1);
    }

    /// <summary>
    /// Returns the first non-null unit among slots 1 to 4, or null if all four are missing.
    /// </summary>
    public GameUnitModel ButtonShowUnit() {
      GameUnitModel buttonUnit = RankingDataModel.UserArenaUnit(_member_1);
      if (buttonUnit == null) {
        buttonUnit = RankingDataModel.UserArenaUnit(_member_2);
      }
      if (buttonUnit == null) {
        buttonUnit = RankingDataModel.UserArenaUnit(_member_3);
      }
      if (buttonUnit == null) {
        buttonUnit = RankingDataModel.UserArenaUnit(_member_4);
      }
      return buttonUnit;
    }

  }

  private static List<RankingDataModel> list = new List<RankingDataModel>();

  //フレ
  private static List<JsonObject> userArenaBattleRankList = null;
  private static List<JsonObject> userStatusList = null;
  private static List<JsonObject> userArenaPartyList = null;
  private static List<GameUnitModel> userArenaUnitList = null;

  public static RankingDataModel Find(Predicate<RankingDataModel> match) {
    return list.Find(match);
  }

  public static List<RankingDataModel> FindAll(Predicate<RankingDataModel> match) {
    return list.FindAll(match);
  }

  public static void Set(JsonObject jsonObject) {
    list = new List<RankingDataModel>();
    // A null response leaves the list empty and keeps the static lists from the previous response.
    if (jsonObject == null) return;
    {
      RankingDataModel obj = new RankingDataModel(jsonObject);
      // SetJsonData reads the instance's jsonObject, which the constructor set to this same
      // object.
      obj.SetJsonData(jsonObject);
      list.Add(obj);
    }
  }

  //Jsonデータを展開し役割ごとに保持しておく
  private void SetJsonData(JsonObject json) {
    {
      object obj = jsonObject.GetObject("ranking_user_arena_battle_rank");
      SetJsonList(obj, out userArenaBattleRankList);
      obj = jsonObject.GetObject("ranking_user_status");
      SetJsonList(obj, out userStatusList);
      obj = jsonObject.GetObject("ranking_user_arena_party_npc");
      SetJsonList(obj, out userArenaPartyList);
      obj = jsonObject.GetObject("ranking_user_arena_unit_npc");
      SetJsonList(obj, out userArenaUnitList);
    }
  }

  /// <summary>
  /// A missing key gives an empty list rather than null, and each array element is wrapped in its
  /// own JsonObject.
  /// </summary>
  private void SetJsonList(object obj, out List<JsonObject> outList) {
    outList = new List<JsonObject>();

    if (obj != null) {
      JsonObject json = new JsonObject(obj);
      List<object> array = json.GetList();
      for (int i = 0; i < array.Count; i++) {
        outList.Add(new JsonObject(array[i]));
      }
    }
  }

  /// <summary>
  /// The overload is chosen by the out list's element type, so the unit array is built as
  /// GameUnitModel objects.
  /// </summary>
  private void SetJsonList(object obj, out List<GameUnitModel> outList) {
    outList = new List<GameUnitModel>();

    if (obj != null) {
      JsonObject json = new JsonObject(obj);
      List<object> array = json.GetList();
      for (int i = 0; i < array.Count; i++) {
        outList.Add(new GameUnitModel(array[i]));
      }
    }
  }

  public static List<JsonObject> GetUserArenaBattleRankList() {
    return userArenaBattleRankList;
  }

  public static RankingDataModel.UserRankingDatas GetUserRankingDatas(int userId) {
    RankingDataModel.UserRankingDatas outData = new RankingDataModel.UserRankingDatas();

    JsonObject rankingUserArenaBattleRankJson = RankingDataModel.UserArenaBattleRank(userId);
    JsonObject ranking_user_away_status = RankingDataModel.UserStatus(userId);
    JsonObject ranking_user_arena_npc = RankingDataModel.UserArenaParty(userId);

    outData.userArenaBattleRank = rankingUserArenaBattleRankJson;
    outData.userStatus = ranking_user_away_status;
    outData.userArenaParty = ranking_user_arena_npc;

    outData.userId = userId;
    outData.rankingNum = RankingDataModel.RankingNum(userId);

    return outData;
  }

  private static JsonObject UserArenaBattleRank(int userId) {
    JsonObject data = null;
    // A linear search that returns the first entry whose user_id matches, or null; UserStatus and
    // UserArenaParty search the same way.
    foreach(JsonObject json in userArenaBattleRankList) {
      if (userId == json.GetInt("user_id")) {
        data = json;
        break;
      }
    }
    return data;
  }

  private static JsonObject UserStatus(int userId) {
    JsonObject data = null;
    foreach(JsonObject json in userStatusList) {
      if (userId == json.GetInt("user_id")) {
        data = json;
        break;
      }
    }
    return data;
  }

  private static JsonObject UserArenaParty(int userId) {
    JsonObject data = null;
    foreach(JsonObject json in userArenaPartyList) {
      if (userId == json.GetInt("user_id")) {
        data = json;
        break;
      }
    }
    return data;
  }

  /// <summary>
  /// Matches on the unit's own id, not on a user id.
  /// </summary>
  private static GameUnitModel UserArenaUnit(int id) {
    GameUnitModel data = null;
    foreach(GameUnitModel json in userArenaUnitList) {
      if (id == json.id) {
        data = json;
        break;
      }
    }
    return data;
  }

  /// <summary>
  /// Gives the 1-based position in the battle-rank array as it came in the response, so the third
  /// entry gives 3; 0 means the user is not listed.
  /// </summary>
  private static int RankingNum(int userId) {
    int num = 0;
    foreach(JsonObject json in userArenaBattleRankList) {
      num += 1;
      if (userId == json.GetInt("user_id")) {
        return num;
      }
    }
    return 0;
  }
}
