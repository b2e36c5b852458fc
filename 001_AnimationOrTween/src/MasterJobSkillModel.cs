/*
 * Holds which skill a job learns at which level and element, with lookups used by MasterJobModel.
 * A row with element 0 counts for every element, while other rows count only for the same element.
 * GetValidSkill finds the single row for an exact level and caches its skill by key.
 * GetValidJobSkills and GetValidSkills return every row up to a level and are not cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterJobSkillModel : CommonModel
{
    /// <summary>
    /// Filled on the first read of masterSkill. A missing skill is not stored, so it is searched
    /// again on every read.
    /// </summary>
    MasterSkillModel _masterSkill;

    public MasterJobSkillModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    static List<MasterJobSkillModel> list = new List<MasterJobSkillModel>();
    /// <summary>
    /// The cache key joins job id, level and element, for example "12_5_3". Null results are cached
    /// too, so a missing row is not searched again. Set clears this cache.
    /// </summary>
    static Dictionary<string, MasterSkillModel> cache = new Dictionary<string, MasterSkillModel>();

    public static MasterJobSkillModel Find(System.Predicate<MasterJobSkillModel> match)
    {
        return list.Find(match);
    }

    public static System.Collections.Generic.List<MasterJobSkillModel> FindAll(System.Predicate<MasterJobSkillModel> match)
    {
        return list.FindAll(match);
    }

    public static MasterSkillModel GetValidSkill(int masterJobId, int lv, int element)
    {
        string key = masterJobId + "_" + lv + "_" + element;
        if (cache.ContainsKey(key))
        {
            return cache[key];
        }
        // Find returns the first row in load order. If both an element-0 row and an
        // element-specific row exist at this level, whichever was loaded first wins.
        MasterJobSkillModel masterJobSkill = Find(x => x.masterJobId == masterJobId && x.lv == lv && (x.element == 0 || x.element == element));
        cache[key] = masterJobSkill == null ? null : masterJobSkill.masterSkill;
        return cache[key];
    }

    public static List<MasterSkillModel> GetValidSkills(int masterJobId, int lv, int element)
    {
        List<MasterJobSkillModel> masterJobSkills = GetValidJobSkills(masterJobId, lv, element);
        var res = new List<MasterSkillModel>();
        foreach (var masterJobSkill in masterJobSkills)
        {
            // A row whose skill id has no match adds null to the result.
            res.Add(masterJobSkill.masterSkill);
        }
        return res;
    }

    public static List<MasterJobSkillModel> GetValidJobSkills(int masterJobId, int lv, int element)
    {
        var masterJobSkills = FindAll(x => x.masterJobId == masterJobId && x.lv <= lv && (x.element == 0 || x.element == element));

        return masterJobSkills;
    }

    //Set
    public static void Set(object jsonString)
    {
        list = new System.Collections.Generic.List<MasterJobSkillModel>();
        // The cache is cleared together with the list, so no skill from the earlier table is
        // returned after a reload.
        cache.Clear();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterJobSkillModel(tmpList[i]));
        }
    }

    public int lv
    {
        get
        {
            return jsonObject.GetInt("lv");
        }
    }

    public int element
    {
        get
        {
            return jsonObject.GetInt("element");
        }
    }

    public int masterSkillId
    {
        get
        {
            return jsonObject.GetInt("master_skill_id");
        }
    }

    protected int notInherit
    {
        get
        {
            return jsonObject.GetInt("is_not_inherit");
        }
    }
    public bool isNotInherit
    {
        get
        {
            // Any value above 0 counts as flagged.
            return notInherit > 0 ? true : false;
        }
    }

    public MasterSkillModel masterSkill { get { if (_masterSkill == null) { _masterSkill = MasterSkillModel.Find(x => x.id == masterSkillId); } return _masterSkill; } }
}
