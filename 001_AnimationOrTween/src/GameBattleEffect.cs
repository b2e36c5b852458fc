/*
 * Applies status effects to battle units and runs the upkeep of effects already on them. Using an
 * effect is handed to GameBattleEvent, while ExcuteEffectUnitStatus holds the hit roll and the
 * stacking rules per effect type and adds or removes effects through PlayUnitStEffect and
 * RemoveUnitStEffect. At turn end, ExecuteTurnEndEffect applies damage, sleep and healing from
 * active effects and passives, and ExecuteBattleEnd counts down effect turns, each over the living
 * units. Effects sit on units as int-keyed dictionaries read through GameValue key constants.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameBattleEffect {
	
	public GameBattleEffect () {
	}
	
	public static void ExcuteEffect(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1.0f) {
		// The target is not changed here; the same arguments go to
		// GameBattleEvent.AddActionForExcuteEffect.
		GameBattleEvent.AddActionForExcuteEffect (use, target, masterEffectStatus, damage, hitRate);
	}
	
	public static bool IsUnitStatusType(int type) {
		// Returns true for exactly the types that ExcuteEffectUnitStatus acts on (1, 3, 4, 5 and
		// 8); every other type reaches an empty branch there.
		switch (type) {
		case 1:
		case 3:
		case 4:
		case 5:
		case 8:
			return true;
		default:
			return false;
		}
	}
	
	public static void ExcuteEffectUnitStatus(GameBattleUnit use, GameBattleUnit target, MasterEffectStatusModel masterEffectStatus, int damage, float hitRate = 1.0f) {
		
		int effect = masterEffectStatus.effect;
		int type = masterEffectStatus.type;
		int value = masterEffectStatus.value;
		
		// The base chance is scaled by hitRate and rounded up.
		int hit = (int)Mathf.CeilToInt (masterEffectStatus.hit * hitRate);
		Dictionary<int, int> effectList = target.GetEffect (type, effect);
		
		int passiveValue = target.GetPassiveValue(effect);
		// The target's passive value for this effect then cuts the chance as a percentage, rounded
		// down. Example: hit 80 with hitRate 0.5 gives 40, and a passive of 25 gives floor(40 * 75
		// / 100) = 30. A failed roll leaves the target unchanged.
		hit = (int)(Mathf.FloorToInt(hit * (100 - passiveValue) / 100f));
		if (!GameBattleCal.RandHit (hit)) {
			return;
		}
		if (type == 1) {
			if (target.isDead) {
				return;
			}
			// Type 1 keeps one signed value per effect. An opposite sign only removes the existing
			// entry. A same-sign value at least as strong replaces it. A weaker one is ignored
			// unless the existing entry's master record is missing. Example: against an existing
			// +20, a new +30 replaces it, +10 keeps it, and -10 removes it without adding
			// anything.
			if (target.CheckEffect (type, effect)) {
				MasterEffectStatusModel masterEffectChangeStatus = MasterEffectStatusModel.Find(x => x.id == effectList[GameValue.effectUnitStatusKeyId]);
				if (effectList [GameValue.effectUnitStatusKeyValue] < 0 && value > 0) {
					RemoveUnitStEffect(target, effectList);
				} else if (effectList [GameValue.effectUnitStatusKeyValue] > 0 && value < 0) {
					RemoveUnitStEffect(target, effectList);
				} else if (effectList [GameValue.effectUnitStatusKeyValue] > 0 && value >= effectList [GameValue.effectUnitStatusKeyValue]) {
						Debug.Log ("d");
					RemoveUnitStEffect(target, effectList);
					PlayUnitStEffect(target, masterEffectStatus, 0, false);
				} else if (effectList [GameValue.effectUnitStatusKeyValue] < 0 && value <= effectList [GameValue.effectUnitStatusKeyValue]) {
						Debug.Log ("b");
					RemoveUnitStEffect(target, effectList);
					PlayUnitStEffect(target, masterEffectStatus, 0, false);
				} else if (masterEffectChangeStatus == null) {
					RemoveUnitStEffect(target, effectList);
					PlayUnitStEffect(target, masterEffectStatus, 0, false);
				}
			} else {
				PlayUnitStEffect(target, masterEffectStatus, 0, false);
			}
		} else if (type == 2) {
			
		} else if (type == 3 || type == 4) {
			if (target.isDead) {
				return;
			}
			// Types 3 and 4 are added only when absent, and an existing one is neither refreshed
			// nor stacked.
			if (target.CheckEffect (type, effect)) {
			} else {
				PlayUnitStEffect(target, masterEffectStatus, 0, false);
			}
		} else if (type == 5) {
			if (target.isDead) {
				return;
			}
			// The type 1 match is checked first, and a type 3 match is removed only when there is
			// no type 1 match, so at most one effect is cleared.
			if (target.CheckEffect (1, effect)) {
				Dictionary<int, int> currentEffect = target.GetEffect(1, effect);
				RemoveUnitStEffect(target, currentEffect);
			} else if (target.CheckEffect (3, effect)) {
				Dictionary<int, int> currentEffect = target.GetEffect(3, effect);
				RemoveUnitStEffect(target, currentEffect);
			}
		} else if (type == 6) {
			
		} else if (type == 7) {
			
		} else if (type == 8) {
			// The user's id goes to AddEffect as the extend argument.
			PlayUnitStEffect(target, masterEffectStatus, use.id, false);
		} else if (type == 9) {
			
		} else if (type == 10) {
			
		} else if (type == 11) {
		
		} else if (type == 12) {
		
		} else if (type == 13) {
		}
	}

	//ターン終了時のステータスダメージ・回復
	public static void ExecuteTurnEndEffect(GameBattleUnit unit) {
		if (unit.isDead) {
			return;
		}
		// Iterates a copy, so removing an effect inside the loop leaves the enumerated list
		// unchanged.
		List<Dictionary<int, int>> effectList = new List<Dictionary<int, int>>(unit.GetEffects ());
		if (effectList == null) {
			return;
		}
		foreach (Dictionary<int, int> effect in effectList) {
			// The entry at key 2 is compared with GameValue effect constants to pick the turn-end
			// behaviour, and the value key gives its strength.
			int keyOfEffectId = effect [2];
			int keyOfEffectValue = effect [GameValue.effectUnitStatusKeyValue];
			MasterEffectStatusModel masterEffectStatusModel = MasterEffectStatusModel.Find(x => x.id == effect [GameValue.effectUnitStatusKeyId]);
			string effectName = masterEffectStatusModel != null ? masterEffectStatusModel.displayName : string.Empty;
			if (keyOfEffectId == GameValue.effectPoison) {
				//猛毒
				int poisonDamage = GameBattleCal.DamageForPoison(unit.hp, keyOfEffectValue);
				unit.ExecuteDamageHp(poisonDamage);
				BaseGameBattle.ActionForDamage(unit, null, poisonDamage, effectName + "で", false, false, false, (int)GameValue.ActionTypeExcuteEffect.Effect, 0, 0f, unit.isDead);
			} else if (keyOfEffectId == GameValue.effectSleep) {
				//睡眠
				if (GameBattleCal.RandHit(keyOfEffectValue)) {
					BaseGameBattle.AddUpdateText(unit.displayName + "の" + effectName + "の効果が切れた");
					unit.RemoveEffect(effect);
				} else {
					BaseGameBattle.AddUpdateText(unit.displayName + "は眠っている…");
				}
			} else if (keyOfEffectId == GameValue.effectAutoHeal) {
				//再生
				int healValue = GameBattleCal.DamageForAutoHeal(keyOfEffectValue);
				unit.ExecuteDamageHp(-1 * healValue);
				BaseGameBattle.ActionForHeal(unit, healValue);
			} else if (keyOfEffectId == GameValue.effectAutoHpHeal && unit.GetPassiveValue(GameValue.effectPassiveAutoHpHeal) < 1) {
				//Hp回復
				int healValue = GameBattleCal.DamageForAutoHealRate(unit.hp, keyOfEffectValue);
				if (unit.CheckEffect(3, GameValue.effectUndead)) {
					unit.ExecuteDamageHp(healValue);
					BaseGameBattle.ActionForDamage(unit, null, healValue, string.Empty, false, false, false, (int)GameValue.ActionTypeExcuteEffect.Effect, 0, 0f, unit.isDead); } else {
					
					unit.ExecuteDamageHp(-1 * healValue);
					BaseGameBattle.ActionForHeal(unit, healValue);
				}
			} else if (keyOfEffectId == GameValue.effectAutoMpHeal && unit.GetPassiveValue(GameValue.effectPassiveAutoMpHeal) < 1) {
				//Mp回復
				int healValue = GameBattleCal.DamageForAutoHealRate(unit.mp, keyOfEffectValue);
				unit.ExecuteDamageMp(-1 * healValue);
				BaseGameBattle.ActionForHealMp(unit, healValue);
			}
		}
		// Each passive heal below runs whenever its value is above 0, and the HP ones again turn
		// into damage on undead units. The Val passives use the same rate formula,
		// DamageForAutoHealRate, as the rate ones.
		int passiveAutoHpHeal = unit.GetPassiveValue (GameValue.effectPassiveAutoHpHeal);
		if (passiveAutoHpHeal > 0) {
			//Hp回復
			int healValue = GameBattleCal.DamageForAutoHealRate (unit.hp, passiveAutoHpHeal);
			if (unit.CheckEffect (3, GameValue.effectUndead)) {
				unit.ExecuteDamageHp (healValue);
				BaseGameBattle.ActionForDamage (unit, null, healValue, string.Empty, false, false, false, (int)GameValue.ActionTypeExcuteEffect.Effect, 0, 0f, unit.isDead);
			} else {
		
				unit.ExecuteDamageHp (-1 * healValue);
				BaseGameBattle.ActionForHeal (unit, healValue);
			}
		}
		
		int passiveAutoMpHeal = unit.GetPassiveValue (GameValue.effectPassiveAutoMpHeal);
		if (passiveAutoMpHeal > 0) {
			//Mp回復
			int healValue = GameBattleCal.DamageForAutoHealRate (unit.mp, passiveAutoMpHeal);
			unit.ExecuteDamageMp (-1 * healValue);
			BaseGameBattle.ActionForHealMp (unit, healValue);
		}
		
		int passiveAutoHpValHeal = unit.GetPassiveValue (GameValue.effectPassiveAutoHpVal);
		if (passiveAutoHpValHeal > 0) {
			//Hp回復
			int healValue = GameBattleCal.DamageForAutoHealRate (unit.hp, passiveAutoHpValHeal);
			if (unit.CheckEffect (3, GameValue.effectUndead)) {
				unit.ExecuteDamageHp (healValue);
				BaseGameBattle.ActionForDamage (unit, null, healValue, string.Empty, false, false, false, (int)GameValue.ActionTypeExcuteEffect.Effect, 0, 0f, unit.isDead);
			} else {
			
				unit.ExecuteDamageHp (-1 * healValue);
				BaseGameBattle.ActionForHeal (unit, healValue);
			}
		}
		
		int passiveAutoMpValHeal = unit.GetPassiveValue (GameValue.effectPassiveAutoMpVal);
		if (passiveAutoMpValHeal > 0) {
			//Mp回復
			int healValue = GameBattleCal.DamageForAutoHealRate (unit.mp, passiveAutoMpValHeal);
			unit.ExecuteDamageMp (-1 * healValue);
			BaseGameBattle.ActionForHealMp (unit, healValue);
		}
	}
	
	public static void ExecuteTurnEndEffect() {
		// Covers the units from GetUnitByAlive, and the per-unit overload also returns early for
		// dead units.
		foreach (GameBattleUnit unit in BaseGameBattle.GetUnitByAlive ()) {
			ExecuteTurnEndEffect(unit);
		}
	}

	//ターン終了時に減る効果
	public static void ExecuteBattleEnd(GameBattleUnit unit) {
		if (unit.isDead) {
			return;
		}
		List<Dictionary<int, int>> effectList = unit.GetEffectsForTurnOnEffect ();
		foreach (Dictionary<int, int> effect in effectList) {
			// Each call lowers the turn counter by one, and an effect at 1 or less is removed with
			// a message. Example: a counter of 3 goes 3 to 2, then 2 to 1, and is removed on the
			// third call.
			if (effect [GameValue.effectUnitStatusKeyTurn] - 1 < 1) {
				MasterEffectStatusModel masterEffectStatusModel = MasterEffectStatusModel.Find(x => x.id == effect [GameValue.effectUnitStatusKeyId]);
				if (masterEffectStatusModel != null) {
					BaseGameBattle.AddUpdateText(unit.displayName + "の" + masterEffectStatusModel.displayName + "の効果が切れた");
				}
				unit.RemoveEffect(effect);
			} else {
				effect [GameValue.effectUnitStatusKeyTurn] -= 1;
			}
		}
	}
	
	public static void ExecuteBattleEnd() {
		foreach (GameBattleUnit unit in BaseGameBattle.GetUnitByAlive ()) {
			ExecuteBattleEnd(unit);
		}
	}
	
	//ユニットステータスエフェクトを付与
	public static void PlayUnitStEffect(GameBattleUnit target, MasterEffectStatusModel effectStatus, int extend = 0, bool show = true)
	{
		// Does nothing when either argument is null; extend and show are passed straight to
		// AddEffect.
		if (target != null && effectStatus != null) {
			target.AddEffect(effectStatus, extend, show);
		}
	}

	//ユニットステータスエフェクトを削除
	public static void RemoveUnitStEffect(GameBattleUnit target, Dictionary<int, int> dicEffects, bool isDead = false) {
		// With isDead set, every effect is cleared and dicEffects is ignored; otherwise only the
		// given entry is removed.
		if (target != null) {
			if (isDead) {
				target.RemoveAllEffect();
				return;
			}
			if (dicEffects != null) {
				target.RemoveEffect (dicEffects);
			}
		}
	}
}
