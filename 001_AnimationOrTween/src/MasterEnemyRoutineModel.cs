/*
 * Stores enemy action routines, each keyed by an enemy id and an hp threshold, with an action
 * string that encodes skill choices per turn. In that string, '*' separates turns, '|' separates
 * the actions within a turn, and '_' separates random alternatives for one action. ExecuteActions
 * picks the routine for a battle unit, and GetRandActions decodes one turn into skill ids. The
 * skills and turnTables properties parse the same string lazily and cache the result.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterEnemyRoutineModel : CommonModel
{
    static private List<MasterEnemyRoutineModel> list = new List<MasterEnemyRoutineModel>();

    static public MasterEnemyRoutineModel Find(Predicate<MasterEnemyRoutineModel> match)
    {
        return list.Find(match);
    }

    static public List<MasterEnemyRoutineModel> FindAll(Predicate<MasterEnemyRoutineModel> match)
    {
        return list.FindAll(match);
    }

    static public List<int> ExecuteActions(GameBattleUnit unit, int turn)
    {
        // Candidates are this unit's routines whose hp threshold is at most the unit's damageRate.
        List<MasterEnemyRoutineModel> routines = FindAll(x => x.masterEnemyId == unit.unitRoutine && x.hp <= unit.damageRate);
        MasterEnemyRoutineModel actionRuniine = null;
        int maxhp = 0;
        // Keeps the candidate with the highest threshold, and because the test uses <= a later
        // routine wins a tie. For example, with thresholds 0, 50 and 80 and a damageRate of 60,
        // threshold 50 is chosen.
        foreach (var routine in routines)
        {
            if (routine.hp <= unit.damageRate && maxhp <= routine.hp)
            {
                actionRuniine = routine;
                maxhp = routine.hp;
            }
        }

        return actionRuniine.GetRandActions(turn);
    }

    static public void Set(object jsonString)
    {
        list = new List<MasterEnemyRoutineModel>();
        JsonObject getter = new JsonObject(jsonString);
        if (getter == null) return;
        List<object> itemList = getter.GetList();
        for (int i = 0; i < itemList.Count; ++i) list.Add(new MasterEnemyRoutineModel(itemList[i]));
    }

    public int masterEnemyId { get { return jsonObject.GetInt("master_enemy_id"); } }

    public string action { get { return jsonObject.GetString("action"); } }

    public int type { get { return jsonObject.GetInt("type"); } }

    public override int hp { get { return jsonObject.GetInt("hp"); } }

    private List<MasterSkillModel> _skills;
    public List<MasterSkillModel> skills
    {
        get
        {
            if (_skills == null)
            {
                // Splitting on all three separators collects every id anywhere in the action; for
                // example, "1_2|3*1" gives skills 1, 2 and 3, with unknown ids and repeats
                // dropped.
                string[] strs = action.Split('*', '|', '_');
                List<MasterSkillModel> list = new List<MasterSkillModel>();
                foreach (var data in strs)
                {
                    MasterSkillModel addSkillMaster = MasterSkillModel.Find(x => x.id.ToString() == data);
                    if (addSkillMaster != null && !list.Contains(addSkillMaster)) list.Add(addSkillMaster);
                }
                _skills = list;
            }
            return _skills;
        }
    }

    private List<string> _turnTables;
    public List<string> turnTables
    {
        get
        {

            if (_turnTables == null)
            {
                string action = this.action;
                _turnTables = new List<string>();
                string[] charaas = action.Split('*');
                foreach (var s in charaas)
                {
                    _turnTables.Add(s);
                }
            }
            return _turnTables;
        }
    }

    public string GetActionTable(int turn)
    {
        // The turn wraps around the table: with 3 turn entries, turn 4 uses index 1.
        int index = turn % turnTables.Count;
        return turnTables[index];
    }

    public List<int> GetRandActions(int turn)
    {
        // The incoming turn is 1-based, so turn 1 maps to the first entry.
        turn -= 1;
        List<int> actions = new List<int>();
        // Routines of type 1 always use the first turn entry, whatever the turn number.
        if (type == 1) turn = 0;

        string s = GetActionTable(turn);
        string[] actionTables = s.Split('|');
        foreach (var data in actionTables)
        {
            string[] actionTable2 = data.Split('_');
            int a = 0;
            // The int overload of Random.Range excludes its maximum, so each alternative is
            // equally likely; a single option skips the draw.
            if (actionTable2.Length > 1) a = UnityEngine.Random.Range(0, actionTable2.Length);
            string str = actionTable2[a];
            // int.Parse throws if an entry is not numeric.
            int actionId = int.Parse(str);
            actions.Add(actionId);
        }

        return actions;
    }

    public MasterEnemyRoutineModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }
}
