/*
 * Holds the player level table and answers level lookups against it. Set loads the rows into a
 * static list. GetNowLevelStatus finds the row for a level, and GetNeedExp reads the experience
 * from the next level's row. Only ap is cached per row; the other fields are read from JSON on
 * every access.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterLevelModel : CommonModel
{
    int? apValue;
    public MasterLevelModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
        // Null marks ap as not yet read. The ap getter fills it on first use and never reads the
        // JSON again.
        apValue = null;
    }

    private static System.Collections.Generic.List<MasterLevelModel> list = new System.Collections.Generic.List<MasterLevelModel>();

    //Find
    public static MasterLevelModel Find(System.Predicate<MasterLevelModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static System.Collections.Generic.List<MasterLevelModel> FindAll(System.Predicate<MasterLevelModel> match)
    {
        return list.FindAll(match);
    }

    /// <summary>
    /// ユーザーレベル上昇率取得
    /// </summary>
    public static MasterLevelModel GetNowLevelStatus(int level)
    {
        return Find(x => x.level == level);
    }

    public static int GetNeedExp(int level)
    {
        // The need for a given level is stored on the row of the next level, so GetNeedExp(5)
        // reads need_exp of level 6. Past the last level no row exists, and 0 is returned.
        var masterLevelModel = GetNowLevelStatus(level + 1);
        return masterLevelModel != null ? masterLevelModel.need_exp : 0;
    }

    //Set
    public static void Set(object jsonString)
    {
        list = new System.Collections.Generic.List<MasterLevelModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterLevelModel(tmpList[i]));
        }
    }

    public int level
    {
        get
        {
            return jsonObject.GetInt("level");
        }
    }
    public int need_exp
    {
        get
        {
            return jsonObject.GetInt("need_exp");
        }
    }
    public int friend_count
    {
        get
        {
            return jsonObject.GetInt("friend_count");
        }
    }
    public int item_count
    {
        get
        {
            return jsonObject.GetInt("item_count");
        }
    }
    public int unit_count
    {
        get
        {
            return jsonObject.GetInt("unit_count");
        }
    }
    public int ap
    {
        get
        {
            if (!apValue.HasValue)
            {
                apValue = jsonObject.GetInt("ap");
            }
            return apValue.Value;
        }
    }
}
