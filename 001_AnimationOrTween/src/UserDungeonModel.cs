/*
 * Tracks the user's dungeon records in a static list. Set replaces the list, while the Replace
 * coroutine merges a partial update one record per frame. Records with status 0 are removed; the
 * others overwrite the entry with the same id or are appended. Each kept update first goes to
 * StoreReviewModel.CheckStoreReview.
 */
using System.Collections;
using System.Collections.Generic;

public class UserDungeonModel : CommonModel {
  public UserDungeonModel(object jsonString) {
    jsonObject = new JsonObject(jsonString);
  }
  
  private static List<UserDungeonModel> list = new List<UserDungeonModel>();
  
  public static UserDungeonModel Find(System.Predicate<UserDungeonModel> match) {
    return list.Find(match);
  }
  
  public static List<UserDungeonModel> FindAll(System.Predicate<UserDungeonModel> match) {
    return list.FindAll(match);
  }

  public static IEnumerator Replace(object jsonString) {
    if (jsonString == null) {
      yield break;
    }
    JsonObject jsonObject = new JsonObject(jsonString);
    if (jsonObject == null) {
      yield break;
    }
    // This local list is the incoming data; the stored static list is reached as
    // UserDungeonModel.list.
    List<object> list = jsonObject.GetList();
    
    for (int i = 0; i < list.Count; i++) {
      if (list[i] == null) {
        continue;
      }
      UserDungeonModel data = new UserDungeonModel(list[i]);
      var now = UserDungeonModel.list.Find(x => x.id == data.id);

      //statusが0なら、リストから削除する
      if (data.jsonObject.GetInt("status") == 0) {
        // When there is no stored entry, Remove gets null and changes nothing.
        UserDungeonModel.list.Remove(now);
        continue;
      }

      StoreReviewModel.CheckStoreReview(data, now);
      if (now == null) {
        UserDungeonModel.list.Add(data);
      }
      else {
        // The record is replaced in place, so it keeps its position in the list.
        int index = UserDungeonModel.list.FindIndex(x => x.id == data.id);
        UserDungeonModel.list[index] = data;
      }
      // Yields once per merged record, so the caller must run the coroutine to its end for the
      // whole update to apply; null and removed entries do not yield.
      yield return null;
    }
  }

  /// <summary>
  /// True only when a record for that master dungeon exists and its clear value is above 0.
  /// </summary>
  public static bool CheckClear(int id) {
    var uqm = Find(x => x.masterDungeonId == id);
    return uqm != null && uqm.isClear;
  }
  
  public static void Set(object jsonString) {
    list = new List<UserDungeonModel>();
    JsonObject jsonObject = new JsonObject(jsonString);
    if (jsonObject == null) return;
    List<object> array = jsonObject.GetList();
    for (int i = 0; i < array.Count; i++) {
      list.Add(new UserDungeonModel(array[i]));
    }
  }
  
  public int masterDungeonId {
    get {
      return (int)jsonObject.GetInt("master_dungeon_id");
    }
  }
  
  public bool isClear {
    get {
      return jsonObject.GetInt("clear") > 0;
    }
  }

  public bool isClearS {
    get {
      return jsonObject.GetInt("s_clear") > 0;
    }
  }
}
