/*
 * Holds the unit experience table per level and rarity, and converts between levels and total
 * experience. Each row's needExp is walked level by level from level 1. GetTotalExpCastLv sums the
 * needs, GetLvCastTotalExp finds how many levels a total covers, and GetExpCastTotalExp returns
 * the experience left over toward the next level. A missing row ends the walk in both conversions.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterLevelUnitModel : CommonModel
{
    public MasterLevelUnitModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    private static System.Collections.Generic.List<MasterLevelUnitModel> list = new System.Collections.Generic.List<MasterLevelUnitModel>();

    //Find
    public static MasterLevelUnitModel Find(System.Predicate<MasterLevelUnitModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static System.Collections.Generic.List<MasterLevelUnitModel> FindAll(System.Predicate<MasterLevelUnitModel> match)
    {
        return list.FindAll(match);
    }

    /// <summary>現在のレベル/レアリティを取得</summary>
    public static MasterLevelUnitModel GetLv(int lv, int rare)
    {
        return Find(x => x.rare == rare && x.level == lv);
    }
    public static int GetTotalExpCastLv(int lv, int rare)
    {
        int resultNum = 0;
        // Levels without a row for this rarity add nothing. An lv of 0 or below returns 0.
        for (int i = 1; i <= lv; i++)
        {
            var mlum = Find(x => x.rare == rare && x.level == i);
            if (mlum != null)
            {
                resultNum += mlum.needExp;
            }
        }
        return resultNum;
    }

    /// <summary>指定した合計経験値に適したレベルを取得する</summary>
    public static int GetLvCastTotalExp(int totalExp, int rare)
    {
        int level = 1;
        int lvCounter = 1;
        // With needExp 10, 20 and 30 for levels 1 to 3, a total of 25 drops to 15 and then to -5,
        // so level ends at 2 and the method returns 1. A total of 30 returns 2. A total above 60
        // stops at the missing level 4 and returns 3. A negative total skips the loop and returns
        // 0.
        while (totalExp >= 0)
        {
            level = lvCounter;
            var mlum = Find(x => x.rare == rare && x.level == level);
            if (mlum != null)
            {
                totalExp -= mlum.needExp;
            }
            else
            {
                break;
            }
            lvCounter++;
        }
        return level - 1;
    }

    public static int GetExpCastTotalExp(int totalExp, int rare)
    {
        int level = 1;
        int expResult = 0;
        int lvCounter = 1;
        while (totalExp >= 0)
        {
            level = lvCounter;
            var mlum = Find(x => x.rare == rare && x.level == level);
            // Records the experience before this level's need is taken off. With the table above,
            // a total of 25 returns 15, the part gathered toward level 2. At the end of the table,
            // it returns what remains after the last row.
            expResult = totalExp;
            if (mlum != null)
            {
                totalExp -= mlum.needExp;
            }
            else
            {
                break;
            }
            lvCounter++;
        }
        return expResult;
    }

    //Set
    public static void Set(object jsonString)
    {
        list = new System.Collections.Generic.List<MasterLevelUnitModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterLevelUnitModel(tmpList[i]));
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
    /// <summary>レアリティ</summary>
    public int rare
    {
        get
        {
            return jsonObject.GetInt("rare");
        }
    }
    /// <summary>このレベルの必要経験値</summary>
    public int needExp
    {
        get
        {
            return jsonObject.GetInt("need_exp");
        }
    }
}
