/*
 * Holds enemy master rows in a static list that Set fills from JSON and Find or FindAll search by
 * predicate, so Set must run before any lookup. Each instance wraps one JsonObject and overrides
 * CommonUnitModel members: level and job level come from fields, personal stats are fixed at 0,
 * and there is no personality or leader skill. Skills come from two sources: the add_skills id
 * string and the routines in MasterEnemyRoutineModel matched by this enemy's id. Job, job chara
 * and routine lookups are cached on first access, so MasterSkillModel and MasterEnemyRoutineModel
 * data should be loaded before those members are read.
 */
using System;
using System.Collections.Generic;

public class MasterEnemyModel : CommonUnitModel
{
    static private List<MasterEnemyModel> list = new List<MasterEnemyModel>();

    static public MasterEnemyModel Find(Predicate<MasterEnemyModel> match)
    {
        return list.Find(match);
    }

    static public List<MasterEnemyModel> FindAll(Predicate<MasterEnemyModel> match)
    {
        return list.FindAll(match);
    }

    /// <summary>
    /// The previous list is discarded before parsing, so each call replaces the data rather than
    /// appending to it; every element of the parsed list becomes one enemy.
    /// </summary>
    static public void Set(object jsonString)
    {
        list = new List<MasterEnemyModel>();
        JsonObject getter = new JsonObject(jsonString);
        if (getter == null) return;
        List<object> itemList = getter.GetList();
        for (int i = 0; i < itemList.Count; ++i) list.Add(new MasterEnemyModel(itemList[i]));
    }

    public override List<MasterSkillModel> addSkills
    {
        get
        {
            List<MasterSkillModel> list = new List<MasterSkillModel>();
            // add_skills is a comma-separated id string such as "3,7". Each entry is compared as a
            // string against the skill id's ToString, so an entry like " 7" matches nothing. This
            // list is rebuilt on every access and is not cached.
            string[] array = jsonObject.GetString("add_skills").Split(',');
            // 指定スキルを設定分検索
            foreach (string str in array)
            {
                MasterSkillModel addSkillMaster = MasterSkillModel.Find(x => x.id.ToString() == str);
                // Ids with no matching skill are dropped silently.
                if (addSkillMaster != null) list.Add(addSkillMaster);
            }
            return list;
        }
    }

    private MasterJobCharaModel _masterJobChara;

    public override MasterJobCharaModel masterJobChara
    {
        get
        {
            // Every enemy uses the job chara with id 1. The result is cached only once it is
            // non-null, so a failed lookup is repeated on the next access.
            if (_masterJobChara == null) _masterJobChara = MasterJobCharaModel.Find(x => x.id == 1);
            return _masterJobChara;
        }
    }
    public int dropMoney { get { return jsonObject.GetInt("drop_money"); } }
    public string dropData { get { return jsonObject.GetString("drop_data"); } }

    public override int lv { get { return jsonObject.GetInt("level"); } }

    private MasterJobModel _nowMasterJob;
    public override MasterJobModel nowMasterJob
    {
        get
        {
            // The current job and the base job both resolve to masterUnit's job, but each is
            // cached in its own field.
            if (_nowMasterJob == null) _nowMasterJob = masterUnit.masterJob;
            return _nowMasterJob;
        }
    }

    private MasterJobModel _baseMasterJob;
    public override MasterJobModel baseMasterJob
    {
        get
        {
            if (_baseMasterJob == null) _baseMasterJob = masterUnit.masterJob;
            return _baseMasterJob;
        }
    }

    public override int mainJobLv { get { return jsonObject.GetInt("job_level"); } }

    /// <summary>
    /// The sub job level mirrors the main job level.
    /// </summary>
    public override int subJobLv { get { return mainJobLv; } }

    public override int personalAtk { get { return 0; } }

    public override int personalDef { get { return 0; } }

    public override int personalSpd { get { return 0; } }

    public override int personalMat { get { return 0; } }

    public override int personalMdf { get { return 0; } }

    public override MasterPersonalityModel masterPersonality { get { return null; } }

    private List<MasterEnemyRoutineModel> _masterEnemyRoutinies;
    public List<MasterEnemyRoutineModel> masterEnemyRoutinies
    {
        get
        {
            // FindAll returns a list even when nothing matches, so after the first access this
            // value stays fixed and routines loaded later are never seen.
            if (_masterEnemyRoutinies == null) _masterEnemyRoutinies = MasterEnemyRoutineModel.FindAll(x => x.masterEnemyId == id);
            return _masterEnemyRoutinies;
        }
    }
    public List<MasterSkillModel> useSkills
    {
        get
        {
            List<MasterSkillModel> list = new List<MasterSkillModel>();


            // Joins the skills of every routine, then removes nulls and duplicates while keeping
            // first-seen order; for example, routines [A,B] and [B,C] give A, B, C.
            foreach (var routine in masterEnemyRoutinies) list.AddRange(routine.skills);
            var list2 = new List<MasterSkillModel>();
            foreach (var a in list)
            {
                if (a != null && !list2.Contains(a)) list2.Add(a);
            }
            return list2;
        }
    }
    public List<int> useSkillIdList
    {
        get
        {
            // Ids come back in the same order as useSkills, and the list is rebuilt on every read.
            List<int> list = new List<int>();
            foreach (var s in useSkills)
            {
                list.Add(s.id);
            }
            return list;
        }
    }

    public override bool isEnableLeaderSkill { get { return false; } }

    public MasterEnemyModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }
}
