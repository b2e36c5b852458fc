/*
 * Holds the job experience table, with one row per level and rarity. Rows are loaded from JSON
 * into a static list that callers search with predicates, for example on level and rare.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterLevelJobModel : CommonModel
{
    public MasterLevelJobModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    /// <summary>
    /// Shared by all instances; Find returns the first match in load order.
    /// </summary>
    private static System.Collections.Generic.List<MasterLevelJobModel> list = new System.Collections.Generic.List<MasterLevelJobModel>();

    //Find
    public static MasterLevelJobModel Find(System.Predicate<MasterLevelJobModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static System.Collections.Generic.List<MasterLevelJobModel> FindAll(System.Predicate<MasterLevelJobModel> match)
    {
        return list.FindAll(match);
    }

    //Set
    public static void Set(object jsonString)
    {
        // The list is replaced before parsing, so a reload never mixes old and new rows. Each
        // array element becomes one model that reads its fields on demand.
        list = new System.Collections.Generic.List<MasterLevelJobModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterLevelJobModel(tmpList[i]));
        }
    }

    /// <summary>レベル</summary>
    public int level
    {
        get
        {
            return jsonObject.GetInt("level");
        }
    }
    /// <summary>レア</summary>
    public int rare
    {
        get
        {
            return jsonObject.GetInt("rare");
        }
    }
    /// <summary>次のレベルまでの合計必要経験値</summary>
    public int needExp
    {
        get
        {
            return jsonObject.GetInt("need_exp");
        }
    }
}
