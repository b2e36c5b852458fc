/*
 * Holds static battle formulas. RandHit is the shared percent roll behind hit, critical and other
 * chances. Damage picks a base formula by effect type, and DamageLate then applies skill plus,
 * element, charge and guard. The file also has poison and auto-heal amounts.
 */
using System;
using UnityEngine;

public class GameBattleCal
{

	public static int DamageForPoison(int maxHp, int value)
	{
		// maxHp×value/100 is integer division, then divided by a random 1–2. With maxHp 1000 and
		// value 5: 50 becomes 25–50, capped at value×10 = 50.
		int value1 = Mathf.FloorToInt(maxHp * value / 100 / UnityEngine.Random.Range(1f, 2f));
		int value2 = Mathf.FloorToInt(value * 10);
		return value1 <= value2 ? value1 : value2;
	}
	
	public static int DamageForAutoHeal(int value)
	{
		return Mathf.FloorToInt(value * RandDamage());
	}
	
	public static int DamageForAutoHealRate(int maxHp, int value)
	{
		// The result is 80%–120% of value.
		return Mathf.FloorToInt(value * UnityEngine.Random.Range(0.8f, 1.2f));
	}
	
	public static bool RandEffectHit(MasterEffectModel masterEffect)
	{
		return GameBattleCal.RandHit(masterEffect.hit);
	}
	
	public static bool RandEffectHit(MasterEffectModel masterEffect, int addHit)
	{
		return GameBattleCal.RandHit(masterEffect.hit + addHit);
	}
	
	public static bool RandHit(int hit)
	{
		// The int Range excludes 100, so hit ≤ 0 never succeeds, hit ≥ 100 always does, and hit 30
		// succeeds 30% of the time.
		return UnityEngine.Random.Range(0, 100) < hit;
	}
	
	public static bool RandEffectCritical(MasterEffectModel masterEffect)
	{
		return GameBattleCal.RandHit(masterEffect.critical);
	}
	
	public static bool RandEffectCritical(MasterEffectModel masterEffect, int addCritical)
	{
		return GameBattleCal.RandHit(masterEffect.critical + addCritical);
	}
	
	public static float RandDamage()
	{
		// The int Range excludes 110, giving a multiplier from 0.90 to 1.09.
		return (float)UnityEngine.Random.Range(90, 110) / 100f;
	}
	
	private static float SkillRate(int value)
	{
		float rate = (float)value;
		if (value != 0)
		{
			// A nonzero value of 50 gives 1.0; zero stays 0, so a zero value leaves only flatBonus in
			// the damage formula.
			rate = rate / 100f * 2f;
		}
		return rate;
	}
	
	public static int Damage(GameBattleUnit unit, GameBattleUnit targetUnit, int value, MasterEffectModel masterEffect, bool isNegDefence)
	{
		// Without an effect, type 1 is used.
		return GameBattleCal.Damage(unit, targetUnit, value, masterEffect, isNegDefence, (masterEffect != null) ? masterEffect.type : 1);
	}
	
	public static int Damage(GameBattleUnit unit, GameBattleUnit targetUnit, int value, MasterEffectModel masterEffect, bool isNegDefence, int type)
	{
		float attack = 0f;
		float defence = 0f;
		float countAttackRate = 1f;
		float randomRate = GameBattleCal.RandDamage();
		float skillRate = 1f;
		float extraRate = 1f;
		float flatBonus = 0f;
		float attackRate = 1f;
		float defenceRate = 0f;
		if (type == 1)
		{
			attack = unit.battleAtk / 3f;
			defence = ((!isNegDefence) ? (targetUnit.battleDef / 6f) : 0f);
			skillRate = GameBattleCal.SkillRate(value);
			extraRate = 1f;
			flatBonus = (float)value / 2f;
			countAttackRate = ((masterEffect != null) ? masterEffect.countAttackRate : 1f);
			attackRate = unit.attack1Rate;
			defenceRate = targetUnit.defence1Rate;
		}
		else if (type == 2)
		{
			attack = unit.battleMat / 3f;
			defence = ((!isNegDefence) ? (targetUnit.battleMdf / 6f) : 0f);
			skillRate = GameBattleCal.SkillRate(value);
			extraRate = 1f;
			flatBonus = (float)value / 2f;
			countAttackRate = ((masterEffect != null) ? masterEffect.countAttackRate : 1f);
			attackRate = unit.attack2Rate;
			defenceRate = targetUnit.defence2Rate;
		}
		else if (type == 3)
		{
			// Attack grows with value and level. Value 300 at level 10 gives 200 + 30×1.2×3.2×1.3
			// ≈ 349.8.
			attack = (float)value / 1.5f + (float)value / 10f * (1f + (float)value / 1500f) * (1f + (float)unit.unitLv * 0.22f) * 1.3f;
			defence = 0f;
			skillRate = 1f;
			extraRate = 1f;
			flatBonus = 0f;
			countAttackRate = ((masterEffect != null) ? masterEffect.countAttackRate : 1f);
			attackRate = unit.attack3Rate;
			defenceRate = targetUnit.defence3Rate;
		}
		else if (type == 4)
		{
			// Attack blends atk and spd; a value of 50 cancels the −50.
			attack = (unit.battleAtk * 0.5f + unit.battleSpd * 0.75f + (float)value - 50f) / 3f;
			defence = ((!isNegDefence) ? (targetUnit.battleDef / 6f) : 0f);
			skillRate = GameBattleCal.SkillRate(value);
			extraRate = 1f;
			flatBonus = 0f;
			countAttackRate = ((masterEffect != null) ? masterEffect.countAttackRate : 1f);
			attackRate = unit.attack4Rate;
			defenceRate = targetUnit.defence4Rate;
		}
		else if (type == 5)
		{
			attack = (float)value;
			defence = 0f;
			skillRate = 1f;
			extraRate = 1f;
			flatBonus = 0f;
			countAttackRate = 1f;
			attackRate = unit.attack5Rate;
			defenceRate = targetUnit.defence5Rate;
		}
		else if (type == 6)
		{
			// Attack scales with mat and level, ignoring the target's defence.
			attack = ((float)value / 3f + (float)value / 3f * (1f + ((float)unit.mat + (float)unit.unitLv * 9f) / 200f)) * 3f;
			defence = 0f;
			skillRate = 1f;
			extraRate = 1f;
			flatBonus = 0f;
			countAttackRate = 1f;
			attackRate = unit.attack6Rate;
			defenceRate = targetUnit.defence6Rate;
		}
		else if (type == 7 || type == 13)
		{
			attack = (float)value;
			defence = 0f;
			skillRate = 1f;
			extraRate = 1f;
			flatBonus = 0f;
			countAttackRate = 1f;
			attackRate = unit.attack7Rate;
			defenceRate = targetUnit.defence7Rate;
			if (type == 13)
			{
				// Type 13 is type 7 without the random spread.
				randomRate = 1f;
			}
		}
		else
		{
			// Any other type skips the formula: types 8 and 9 give 0, and the rest give 1.
			if (type == 8 || type == 9)
			{
				return 0;
			}
			return 1;
		}
		// For type 1 with atk 300, def 120, value 100: (100−20)×2+50 = 210, then the random and
		// count rates apply. The attack−defence rate difference is clamped to at least 0.2.
		int damage = Mathf.RoundToInt(((attack - defence) * skillRate + flatBonus) * extraRate * randomRate * countAttackRate * Mathf.Clamp(attackRate - defenceRate, 0.2f, 1000f));
		return (damage > 0) ? damage : 1;
	}
	
	public static int DamageLate(GameBattleUnit unit, GameBattleUnit targetUnit, int damage, GameCommandModel gameCommand)
	{
		if (gameCommand != null && gameCommand.gameSkill != null)
		{
			// Each plus adds 10%: plus 3 gives ×1.3, floored.
			float plusRate = 1f + (float)gameCommand.gameSkill.plus * 0.1f;
			damage = Mathf.FloorToInt((float)damage * plusRate);
		}
		// Without a command no element applies, so the element rate is neutral.
		return GameBattleCal.DamageLate(unit, targetUnit, damage, (gameCommand != null) ? gameCommand.element : 0);
	}
	
	public static int DamageLate(GameBattleUnit unit, GameBattleUnit targetUnit, int damage, int element)
	{
		// Element rate −1, 0 or 1 gives ×0.5, ×1 or ×1.5, rounded up.
		damage = Mathf.CeilToInt((float)damage * (1f + 0.5f * (float)GameBattleCal.GetElementRate(element, targetUnit)));
		// Charge doubles and guard then halves by integer division; with both, 7 becomes 14 and
		// then 7.
		if (targetUnit.isCharge)
		{
			damage *= 2;
		}
		if (targetUnit.isGuard)
		{
			damage /= 2;
		}
		if (damage < 1)
		{
			damage = 1;
		}
		return damage;
	}
	
	/// <summary>
	/// Elements 2, 3 and 4 form a cycle: 2 beats 4, 3 beats 2 and 4 beats 3. Elements 5 and 6 beat
	/// each other and are weak against their own kind. Every other pair returns 0.
	/// </summary>
	public static int GetElementRate(int element, GameBattleUnit targetUnit)
	{
		if (element == 2)
		{
			if (targetUnit.element == 3)
			{
				return -1;
			}
			if (targetUnit.element == 4)
			{
				return 1;
			}
		}
		else if (element == 3)
		{
			if (targetUnit.element == 4)
			{
				return -1;
			}
			if (targetUnit.element == 2)
			{
				return 1;
			}
		}
		else if (element == 4)
		{
			if (targetUnit.element == 2)
			{
				return -1;
			}
			if (targetUnit.element == 3)
			{
				return 1;
			}
		}
		else if (element == 5)
		{
			if (targetUnit.element == 5)
			{
				return -1;
			}
			if (targetUnit.element == 6)
			{
				return 1;
			}
		}
		else if (element == 6)
		{
			if (targetUnit.element == 6)
			{
				return -1;
			}
			if (targetUnit.element == 5)
			{
				return 1;
			}
		}
		return 0;
	}
}
