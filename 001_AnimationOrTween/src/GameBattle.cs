/*
 * Resolves battle turns on the static BaseGameBattle state as coroutines. Enemies pick commands by
 * AI before any unit acts, then units act, then turn-end effects run until the battle is won or
 * lost. ExecuteBattleActionNew orders all living units by speed in one pass.
 * ExecuteMultiBattleAction runs the players first, playing each one's events separately, then
 * saves, then runs the enemies. The rest holds leader-skill slots, the SP-drop roll and per-frame
 * preloading of effect atlases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameBattle : BaseGameBattle
{

	public static bool isContinueResult = false;

	protected static bool isCommandSelectTypeAll = false;
	public static bool IsCommandSelectTypeAll
	{
		get
		{
			return isCommandSelectTypeAll;
		}
		set
		{
			isCommandSelectTypeAll = value;
		}
	}

	public static IEnumerator ExecuteBattleActionNew()
	{
		BaseGameBattle.ResetBattleEvent();
		BattleAction.Instance.UpdateFootText(string.Empty);
		// Sorting works on a copy, so BaseGameBattle.units keeps its own order.
		List<GameBattleUnit> battleUnits = new List<GameBattleUnit>(BaseGameBattle.units.FindAll((GameBattleUnit x) => x.isAlive));
		// Sort is ascending by battleSpd and Reverse makes it descending, so the fastest unit acts
		// first.
		battleUnits.Sort((GameBattleUnit x, GameBattleUnit y) => x.battleSpd - y.battleSpd);
		battleUnits.Reverse();
		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			// Enemy AI runs before anyone acts, so every enemy command is chosen from the state at
			// turn start.
			if (battleUnit.isEnemy)
			{
				battleUnit.ResetCommand();
				battleUnit.ExecuteAI();
			}
		}
		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			// The loop runs over a copy because RemoveEffect changes the unit's effect list
			// mid-loop. Keys 2 and 4 hold the effect kind and its value.
			List<Dictionary<int, int>> effects = new List<Dictionary<int, int>>(battleUnit.GetEffects());
			if (effects != null && !battleUnit.isDead)
			{
				foreach (Dictionary<int, int> effect in effects)
				{
					int statusEffect = effect[2];
					int statusValue = effect[4];
					if (statusEffect == GameValue.effectPoison)
					{
						continue;
					}
					// The sleep effect's value is the percent chance to wake. On a hit the unit is
					// marked released and the effect is removed before it acts.
					if (statusEffect == GameValue.effectSleep && GameBattleCal.RandHit(statusValue))
					{
						battleUnit.isReleaseSleep = true;
						battleUnit.RemoveEffect(effect);
					}
				}
			}
			BaseGameBattle.ExecuteBattleUnitAction(battleUnit);
			if (battleUnit.isAction)
			{
				battleUnit.ExecuteAutoMpRecoverForPhase();
			}
		}
		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			// Once either side has won, every remaining unit skips turn-end effects.
			if (BaseGameBattle.CheckPlayerWin() || BaseGameBattle.CheckPlayerLose())
			{
				continue;
			}
			GameBattleEffect.ExecuteTurnEndEffect(battleUnit);
			GameBattleEffect.ExecuteBattleEnd(battleUnit);
			battleUnit.ResetCommand();
		}
		GameBattleEvent.AddTurnEnd();
		yield return null;
		GameBattleEvent.AddWaitText();
		yield break;
	}

	public static IEnumerator ExecuteMultiBattleAction()
	{
		BaseGameBattle.ResetBattleEvent();
		BattleAction.Instance.UpdateFootText(string.Empty);
		// Players come first and enemies follow, with no speed sort.
		List<GameBattleUnit> battleUnits = BaseGameBattle.GetUnitByAlivePlayers();
		battleUnits.AddRange(BaseGameBattle.GetUnitByAliveEnemies());
		
		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			if (battleUnit.isEnemy)
			{
				battleUnit.ResetCommand();
				battleUnit.ExecuteAI();
			}
		}

		int count = 0;

		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			if(!battleUnit.isPlayer)continue;
			
			// Each player action is delayed by 0.5 s times the players already handled, giving 0,
			// 0.5 and 1.0 s.
			GameBattleEvent.AddWait(0.5f * count);
			count++;
			
			BaseGameBattle.ExecuteBattleUnitAction(battleUnit);

			if (battleUnit.isAction)
			{
				battleUnit.ExecuteAutoMpRecoverForPhase();
			}

			// Events are played and cleared per player, so each unit's events run on their own.
			BattleEventProcess process = new BattleEventProcess();
			GameBattleEvent eve = GameBattleEvent.EventEnd(battleUnit);
			process.ExecuteBattleEventAction(BaseGameBattle.battleEvents, eve);
			BaseGameBattle.ResetBattleEvent();
			yield return null;
		}

		// The end check runs and the state is saved, locally and then asynchronously, before any
		// enemy acts.
		yield return GameCore.instance.LoadC<BattleController>().BattleEndCorutine();
		
		BaseGameBattle.Save();
		yield return BaseGameBattle.AsyncBattleSave();
		
		//敵
		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			if(battleUnit.isPlayer)continue;
			
			BaseGameBattle.ExecuteBattleUnitAction(battleUnit);
			
			if (battleUnit.isAction)
			{
				battleUnit.ExecuteAutoMpRecoverForPhase();
			}
			
			BattleEventProcess process = new BattleEventProcess();
			// Enemy events are played with a null end event.
			process.ExecuteBattleEventAction(BaseGameBattle.battleEvents, null);
			BaseGameBattle.ResetBattleEvent();
			yield return null;
		}
		
		yield return GameCore.instance.LoadC<BattleController>().BattleEndCorutine();
		
		foreach (GameBattleUnit battleUnit in battleUnits)
		{
			if (BaseGameBattle.CheckPlayerWin() || BaseGameBattle.CheckPlayerLose())
			{
				continue;
			}
			GameBattleEffect.ExecuteTurnEndEffect(battleUnit);
			GameBattleEffect.ExecuteBattleEnd(battleUnit);
			battleUnit.ResetCommand();
		}
		
		
		// When CheckClear holds, the set of finished units that IsCheckCompleteUnit reads is
		// reset.
		if (BaseGameBattle.CheckClear())
		{
			BaseGameBattle.ClearBattleActionEndUnit();
		}
		yield return null;
		GameBattleEvent.AddTurnEnd();
		
		BaseGameBattle.Save();
		GameBattleEvent.AddWaitText();
		yield break;
	}

	public static bool IsCheckCompleteUnit(GameBattleUnit battleUnit)
	{
		// A unit counts as done when its id is in battleActionEndUnit.
		return BaseGameBattle.battleActionEndUnit.Contains(battleUnit.id);
	}
	
	public static bool IsDisableSkillAction(GameBattleUnit battleUnit)
	{
		// The battle-state checks come before the null check, so a decided battle disables skills
		// for any unit.
		if (BaseGameBattle.CheckClear() || BaseGameBattle.CheckPlayerWin() || BaseGameBattle.CheckPlayerLose()) 
		{
			return true;
		}
		if (battleUnit == null)
		{
			return true;
		}
		return IsCheckCompleteUnit(battleUnit);
	}

	public static bool IsDropSp(bool isPlayer, int count, bool isAll = false)
	{
		if (!SingletonMonoBehaviour<GameManager>.Instance.IsAttackHealSp)
		{ 
			return false; 
		}
		// Enemy units can drop SP only in rank battles.
		if (!isPlayer && !BaseGameBattle.isRankBattle) 
		{ 
			return false; 
		}
		int num = 0;
		if (isAll)
		{
            num = MasterDefineModel.GetAttackHealSpAllRate();
		}
		else
		{
            // The single rate is scaled by √count/count = 1/√count. A rate of 40 with count 4
            // gives 40×2/4 = 20%.
            num = Mathf.RoundToInt(MasterDefineModel.GetAttackHealSpSingleRate() * Mathf.Sqrt((float)count) / (float)count);
		}
		return GameBattleCal.RandHit(num);
	}
	
	public static MasterSkillModel playerLeaderSkill;
	
	public static MasterSkillModel friendLeaderSkill;
	
	public static MasterSkillModel enemyLeaderSkill;

	public static void CalcSetLeaderSkill()
	{
        // The enemy leader skill is cleared, while the friend and player skills are rebuilt from
        // the helper and party slot 1.
        enemyLeaderSkill = null;
		SetFrindLeaderSkill();
		SetPlayerLeaderSkill();
	}

	public static void SetLeaderSkill(int memberId, MasterSkillModel leaderSkill, bool isEnemy)
	{
		// Only member 1 is treated as the leader; other ids change nothing.
		if (memberId == 1)
		{
			if (!isEnemy)
			{
				playerLeaderSkill = leaderSkill;
			}
			else
			{
				enemyLeaderSkill = leaderSkill;
			}
		}
	}

    private static void SetFrindLeaderSkill()
    {
        friendLeaderSkill = null;
		if (GameUnitModel.GetHelpers().Count > GameValue.selectHelper && GameValue.selectHelper >= 0)
		{
            GameUnitModel helper = GameUnitModel.GetHelpers()[GameValue.selectHelper];
            friendLeaderSkill = helper.leaderSkill;
		}
    }

    private static void SetPlayerLeaderSkill()
    {
        playerLeaderSkill = null;
        UserUnitModel part = BaseGameBattle.userParty.GetMemeber(1);
        if (part != null)
        {
            playerLeaderSkill = part.leaderSkill;
        }
    }

	public static IEnumerator PreLoadEffectAtlas()
	{
		List<GameBattleUnit> unitList = BaseGameBattle.units;
		foreach (var unit in unitList)
		{
			if(unit == null)continue;
			
			List<MasterSkillModel> list = unit.battleSkills;
			foreach (MasterSkillModel skill in list)
			{
				MasterEffectModel effect = skill.battleEffect;
				if(effect == null)continue;
				
				effect.PreLoadAtlas();
				// Yields one frame after each atlas preload, spreading the loading over frames.
				yield return null;
			}
		}
	}
}
