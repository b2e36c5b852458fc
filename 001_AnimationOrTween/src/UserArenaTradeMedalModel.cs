/*
 * Stores the user's trade medal purchase records in a static list that Set replaces, and reports
 * purchase counts that reset by period. Count returns the stored count, or 0 when isReset finds
 * that the last purchase date lies outside the current year, month or day required by the linked
 * master item's sell type.
 */
using System;
using System.Collections.Generic;

public class UserArenaTradeMedalModel : CommonModel {
  public UserArenaTradeMedalModel(object jsonString) {
    jsonObject = new JsonObject(jsonString);
  }

  private static List<UserArenaTradeMedalModel> list = new List<UserArenaTradeMedalModel>();
  
  public static UserArenaTradeMedalModel Find(Predicate<UserArenaTradeMedalModel> match) {
    return list.Find(match);
  }
  
  public static List<UserArenaTradeMedalModel> FindAll(Predicate<UserArenaTradeMedalModel> match) {
    return list.FindAll(match);
  }

  public static void Set(object jsonString) {
    list = new List<UserArenaTradeMedalModel>();
    JsonObject jsonObject = new JsonObject(jsonString);
    if (jsonObject == null) return;
    List<object> array = jsonObject.GetList();
    // A null array leaves the list empty.
    if (array == null) return;
    for (int i = 0; i < array.Count; i++) {
      list.Add(new UserArenaTradeMedalModel(array[i]));
    }
  }
  public int Count {
    get {
      return isReset ? 0 : jsonObject.GetInt("count");
    }
  }

  public string lastDate {
    get {
      return jsonObject.GetString("lastdate");
    }
  }

  public DateTime lastDateDateTime {
    get {
      // Keeps only the date part, so the time of day plays no role in the reset checks.
      return DateTime.Parse(jsonObject.GetString("lastdate")).Date;
    }
  }

  public int masterArenaTradeMedalId {
    get {
      return jsonObject.GetInt("master_arena_trade_medal_id");
    }
  }
  
  // リセットあり
  public bool isReset {
    get {
      DateTime ltime = lastDateDateTime;
      DateTime ntime = XDate.NowDate;
      MasterArenaTradeMedalModel amtm = masterArenaTradeMedal;
      // Items marked infinite never reset.
      if (amtm.isInfinite) {
        return false;
      }
      if (amtm.isSellTypeYear) {
        if (ltime.Year != ntime.Year) {
          return true;
        }
      }
      else if (amtm.isSellTypeMonthly) {
        if (ltime.Year != ntime.Year || ltime.Month != ntime.Month) {
          return true;
        }
      }
      else if (amtm.isSellTypeDaily) {
        // Daily items compare the full date, so a purchase on any earlier calendar day resets.
        // Yearly items compare only the year, and monthly items the year and month.
        if (ltime.Day != ntime.Day || ltime.Month != ntime.Month || ltime.Year != ntime.Year) {
          return true;
        }
      }
      // Sell types other than these never reset.
      return false;
    }
  }


  // ---------------------------------------------------------
  public MasterArenaTradeMedalModel masterArenaTradeMedal {
    get {
      // The master record is looked up again on every access.
      return MasterArenaTradeMedalModel.Find(x => x.id == masterArenaTradeMedalId);
    }
  }
}
