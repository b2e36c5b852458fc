/*
 * Represents a job row and links it to related master data: the chara, equip and image rows, and
 * the skills learnt by level and element. Related rows are looked up by predicate on first access
 * and kept in private fields, so later reads skip the search. The image row drives all key
 * building. GetImageJob picks an image id, GetAtlasNumFull and GetAtlasNumFrame group it into
 * atlas numbers, the key methods add a prefix, and the GetAtlasFor methods pass the key to
 * GameCore.instance.CreateAtlas. Each of these methods needs a matching image row, because
 * masterJobImage is dereferenced without a null check.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterJobModel : CommonModel
{
    /// <summary>
    /// Filled on the first read of masterJobChara. Like the other cached links here, it is never
    /// reset, so the job keeps the row it first found even after that table is reloaded by its Set.
    /// </summary>
    MasterJobCharaModel _masterJobChara;
    public MasterJobModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    static System.Collections.Generic.List<MasterJobModel> list = new System.Collections.Generic.List<MasterJobModel>();

    //Find
    public static MasterJobModel Find(System.Predicate<MasterJobModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static System.Collections.Generic.List<MasterJobModel> FindAll(System.Predicate<MasterJobModel> match)
    {
        return list.FindAll(match);
    }

    //Set
    public static void Set(object jsonString)
    {
        list = new System.Collections.Generic.List<MasterJobModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterJobModel(tmpList[i]));
        }
    }

    public string detail
    {
        get
        {
            return jsonObject.GetString("detail");
        }
    }
    public int element
    {
        get
        {
            return jsonObject.GetInt("element");
        }
    }
    public int type
    {
        get
        {
            return jsonObject.GetInt("type");
        }
    }
    public int sex
    {
        get
        {
            return jsonObject.GetInt("sex");
        }
    }
    public int rare
    {
        get
        {
            return jsonObject.GetInt("rare");
        }
    }
    public int maxLevel
    {
        get
        {
            return jsonObject.GetInt("max_level");
        }
    }
    /// <summary>
    /// Only a found row is stored, so while no chara row matches the stored id, every read searches
    /// again.
    /// </summary>
    public MasterJobCharaModel masterJobChara { get { if (_masterJobChara == null) { _masterJobChara = MasterJobCharaModel.Find(x => x.id == jsonObject.GetInt("master_job_chara_id")); } return _masterJobChara; } }

    MasterJobEquipModel _masterJobEquip;
    public MasterJobEquipModel masterJobEquip
    {
        get
        {
            if (_masterJobEquip == null)
            {
                _masterJobEquip = MasterJobEquipModel.Find(x => x.masterJobId == id);
            }
            return _masterJobEquip;
        }
    }

    MasterJobImageModel _masterJobImage;
    public MasterJobImageModel masterJobImage
    {
        get
        {
            if (_masterJobImage == null)
            {
                _masterJobImage = MasterJobImageModel.Find(x => x.masterJobId == id);
            }
            return _masterJobImage;
        }
    }

    List<MasterSkillModel> _learnSkill;
    public virtual List<MasterSkillModel> learnSkill
    {
        get
        {
            if (_learnSkill == null)
            {
                // Holds every skill whose level is at most maxLevel and whose element is 0 or
                // equals this job's element, in skill-table order.
                _learnSkill = MasterJobSkillModel.GetValidSkills(id, maxLevel, element);
            }
            return _learnSkill;
        }
    }

    public virtual List<MasterSkillModel> learnSkillNotInherit
    {
        get
        {
            var skillList = learnSkill;
            // Drops entries equal by reference to InhermitSkill, which is the skill of the first
            // valid row flagged is_not_inherit. When there is no such row, null entries are
            // dropped instead. FindAll builds a new list, so the cached learnSkill is not changed.
            skillList = skillList.FindAll(x => x != InhermitSkill);
            return skillList;
        }
    }

    MasterSkillModel _inhermitSkill;
    public MasterSkillModel InhermitSkill
    {
        get
        {
            if (_inhermitSkill == null)
            {
                // Uses the same job id, maxLevel and element as learnSkill. A null result is not
                // cached, so a job without a flagged row repeats this search on every read.
                var list = MasterJobSkillModel.GetValidJobSkills(id, maxLevel, element);
                var data = list.Find(x => x.isNotInherit);
                if (data != null)
                {
                    _inhermitSkill = data.masterSkill;
                }
            }
            return _inhermitSkill;
        }
    }

    public MasterSkillModel GetDisplayLearnSkillOne(int level)
    {
        // Returns only the skill learnt at exactly this level, through the cached lookup in
        // MasterJobSkillModel.
        return MasterJobSkillModel.GetValidSkill(id, level, element);
    }

    public string GetUnitFullKey(int element = -1)
    {
        // Boss images use the raw image id, for example boss_7. Other images use full_ followed by
        // the same id.
        if (masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_1 ||
        masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_2)
        {
            return "boss_" + GetImageJob(element);
        }
        return "full_" + GetImageJob(element);
    }

    public string GetFullKey(int element = -1)
    {
        if (masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_1)
        {
            return "boss_1_" + GetAtlasNumFull(element);
        }
        if (masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_2)
        {
            return "boss_2_" + GetAtlasNumFull(element);
        }
        return "full_" + GetAtlasNumFull(element);
    }

    public string GetFrameKey(int element = -1)
    {
        return "frame_" + GetAtlasNumFrame(element);
    }

    public int GetAtlasNumFull(int element = -1)
    {
        if (masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_1 ||
        masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_2)
        {
            return GetImageJob(element);
        }
        // Integer division happens before FloorToInt, so ids are grouped in hundreds. Id 250 gives
        // 250 / 100 = 2, plus 1, which is atlas 3 and the key full_3; id 99 gives atlas 1.
        return Mathf.FloorToInt(GetImageJob(element) / 100) + 1;
    }

    public int GetAtlasNumFrame(int element = -1)
    {
        // Frame atlases hold groups of 400 ids. Id 250 gives 0 + 1 = 1, and id 850 gives 2 + 1 =
        // 3, so the frame key becomes frame_3.
        return Mathf.FloorToInt(GetImageJob(element) / 400) + 1;
    }

    public GameObject GetAtlasForFull(int element = -1)
    {
        // Boss atlases are created with isDirect set to false; all others keep the default true.
        bool isDirect = true;
        if (masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_1 ||
        masterJobImage.type == (int)Unit.BOSS_TYPE.BOSS_2)
        {
            isDirect = false;
        }
        return GameCore.instance.CreateAtlas(GetFullKey(element), isDirect);
    }

    public GameObject GetAtlasForFrame(int element = -1)
    {
        return GameCore.instance.CreateAtlas(GetFrameKey(element));
    }

    public int GetImageJob(int element = -1)
    {
        // Only a job of type 1 honors the requested element. Every other type passes -1, so
        // GetImageId returns the default image id.
        element = type != 1 ? -1 : element;
        return masterJobImage.GetImageId(element);
    }
}
