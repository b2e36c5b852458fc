/*
 * Sets up battle state in the static BaseGameBattle store from the user's troop strings. A comma
 * separates waves, and an underscore separates enemy ids within a wave; each id is resolved
 * through MasterEnemyModel. Init loads the stored state and, unless the battle is normal, resets
 * the counters, copies quest background and music, drops enemy units and saves. GenerateEnemyUnits
 * then clears the current enemies, advances phase and builds the wave at phase−1. Because Init
 * leaves phase at 0, the first call builds wave 1.
 */
using System.Collections.Generic;
using System;

public class BaseGameBattleInit
{
	public List<string> araneTroops{
		get{
			List<string> list = new List<string>();
			
			// Split keeps every entry, so "3_4,7" gives two waves and an empty string gives one
			// empty wave.
			string[] troops = UserModel.myUser.arenaTroops.Split(',');
			foreach (string troop in troops)
			{
				list.Add(troop);
			}
			return list;
		}
	}

	public List<MasterEnemyModel> arenaTroop{
		get{
			List<MasterEnemyModel> list = new List<MasterEnemyModel>();
			
			// Arena battles read only the first comma-separated wave.
			string[] lv_str = araneTroops[0].Split('_');
			foreach (var troop_str in lv_str) 
			{
				// Ids are matched as strings against the int id's ToString, so "12" matches 12 but
				// "012" does not.
				list.Add(MasterEnemyModel.Find(x=>x.id.ToString()==troop_str));
			}
			return list;
		}
	}
	
	protected List<string> troops
	{
		get 
		{
			List<string> list = new List<string>();
			
			string[] troops = UserModel.myUser.questTroops.Split(',');
			foreach (string troop in troops)
			{
				list.Add(troop);
			}
			return list;
		}
	}

	protected virtual List<MasterEnemyModel> troop
	{
		get
		{
			List<MasterEnemyModel> list = new List<MasterEnemyModel>();
			
			// Phase is 1-based here. It needs phase ≥ 1, which GenerateEnemyUnits provides by
			// incrementing before calling GenerateEnemyUnit.
			string[] lv_str = troops[BaseGameBattle.phase-1].Split('_');
			foreach (var troop_str in lv_str) 
			{
				list.Add(MasterEnemyModel.Find(x=>x.id.ToString()==troop_str));
			}
			return list;
		}
	}

	public virtual void Init()
    {
        BaseGameBattle.Load();
		
		// A normal battle keeps the loaded state as it is and skips the save below.
		if(BaseGameBattle.isNormalBattle)return;
		
        BaseGameBattle.battleMode = 1;
        BaseGameBattle.turn = 1;
        BaseGameBattle.phase = 0;
        // phaseMax is the number of comma-separated waves, so "a,b,c" gives 3.
        BaseGameBattle.phaseMax = troops.Count;
        BaseGameBattle.battleBg = BaseGameBattle.masterQuest.battle_bg;
        BaseGameBattle.battleToken = BaseGameBattle.token;
        BaseGameBattle.bgm = BaseGameBattle.masterQuest.bgm;
        BaseGameBattle.bossBgm = BaseGameBattle.masterQuest.bossBgm;

        // Enemies from any earlier stored state are removed before saving, so the first
        // GenerateEnemyUnits starts from players only.
        BaseGameBattle.units.RemoveAll(x => x.isEnemy);

        BaseGameBattle.Save();
    }
    public virtual void Init(CoopMasterEventModel coopMasterEvent)
    {
        Init();
    }

	public virtual void GenerateNormalPlayerUnit()
	{
        int id = 1;
        // Leader skills are set before any unit is built. Only the leader and the helper get
        // ReloadSkillStatus here.
        GameBattle.CalcSetLeaderSkill();
		if (BaseGameBattle.userParty.GetMemeber(1) != null)
		{
            BaseGameBattle.userParty.GetMemeber(1).ReloadSkillStatus();
            new GameBattleUnit(BaseGameBattle.userParty.GetMemeber(1), id, true);
            // Ids advance only for filled slots: with slot 2 empty, slot 3 gets id 2.
            id++;
        }
		if (BaseGameBattle.userParty.GetMemeber(2) != null)
		{
            new GameBattleUnit(BaseGameBattle.userParty.GetMemeber(2), id, true);
            id++;
        }
		if (BaseGameBattle.userParty.GetMemeber(3) != null)
		{
            new GameBattleUnit(BaseGameBattle.userParty.GetMemeber(3), id, true);
            id++;
        }
		if (BaseGameBattle.userParty.GetMemeber(4) != null)
		{
            new GameBattleUnit(BaseGameBattle.userParty.GetMemeber(4), id, true);
            id++;
        }
        // The helper is added only when selectHelper is a valid index into the helper list.
        if (GameUnitModel.GetHelpers().Count > GameValue.selectHelper && GameValue.selectHelper >= 0)
        {
            GameUnitModel helper = GameUnitModel.GetHelpers()[GameValue.selectHelper];
            helper.ReloadSkillStatus();
            new GameBattleUnit(helper, id, true, false, false);
            id++;
        }
	}

	public virtual void GenerateEnemyUnits()
	{
		foreach (GameBattleUnit battleUnit in BaseGameBattle.GetUnitByEnemies())
		{
            // Each enemy's reference object is deleted before the unit leaves the units list.
            if (battleUnit.reference != null)
            {
                battleUnit.reference.Delete();
            }
            BaseGameBattle.units.Remove(battleUnit);
		}
        BaseGameBattle.phase++;
        GenerateEnemyUnit();
        BaseGameBattle.Save();
	}

	protected virtual void GenerateEnemyUnit()
	{
		int id = 1;
		List<int> list = new List<int>();
		foreach (MasterEnemyModel masterEnemy in troop)
		{
			// The third argument is the occurrence number of this enemy id within the wave: wave
			// "5_5_7" gives 1, 2, 1.
			new GameBattleUnit(masterEnemy, id, list.FindAll((int id2) => id2 == masterEnemy.id).Count + 1, true);
			id++;
			list.Add(masterEnemy.id);
		}
	}
}
