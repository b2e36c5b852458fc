/*
 * Holds the user's casino action records from a JSON list in a static list that Set replaces
 * wholesale. Each record exposes read-only type, step and bet integers and a raw data string, and
 * Find and FindAll search the current list.
 */
using System;
using System.Collections.Generic;


public class UserCasinoActionModel : CommonModel {
  public UserCasinoActionModel(object jsonString) {
    jsonObject = new JsonObject(jsonString);
  }


  private static List<UserCasinoActionModel> list = new List<UserCasinoActionModel>();
  
  public static UserCasinoActionModel Find(Predicate<UserCasinoActionModel> match) {
    return list.Find(match);
  }
  
  public static List<UserCasinoActionModel> FindAll(Predicate<UserCasinoActionModel> match) {
    return list.FindAll(match);
  }

  public static void Set(object jsonString) {
    list = new List<UserCasinoActionModel>();
    JsonObject jsonObject = new JsonObject(jsonString);
    if (jsonObject == null) return;
    List<object> array = jsonObject.GetList();
    // A null array leaves the list empty.
    if (array == null) return;
    for (int i = 0; i < array.Count; i++) {
      list.Add(new UserCasinoActionModel(array[i]));
    }
  }

  public int type {
    get {
      return jsonObject.GetInt("type");
    }
  }
  
  public int step {
    get {
      return jsonObject.GetInt("step");
    }
  }
  
  public int bet {
    get {
      return jsonObject.GetInt("bet");
    }
  }
  
  public string data {
    get {
      return jsonObject.GetString("data");
    }
  }
}
