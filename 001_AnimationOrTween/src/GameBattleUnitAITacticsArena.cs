/*
 * Chooses an automatic battle command for one unit and passes it to
 * GameBattleUnit.SetCommandForAuto. With a target given, it picks an affordable skill at random,
 * weighted toward higher value, and swaps revive skills for the unit's inherited skill. It then
 * picks a target from the skill's effect and issues a skill or a normal attack. With no target, it
 * searches affordable attack skills by target kind, prefers the element that counters the most
 * common element among the units, and takes the highest-value skill. healCheckCount and prevTurn
 * are static, so every instance shares them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameBattleUnitAITacticsArena {
	GameBattleUnit	_baseUnit;

	public GameBattleUnitAITacticsArena( GameBattleUnit unit ) {
		_baseUnit = unit;
	}

	private	List<MasterSkillModel>	masterSkills = new List<MasterSkillModel>();
    /// <summary>
    /// Target weights by list position, used by RandomTarget.
    /// </summary>
    private	int[]	weightUnits = new int[] { 100, 50, 30, 20 };
	/// <summary>
	/// Countdown shared by all units. SkillTargetSelect checks enemies for danger only when it is
	/// at zero or below, and then rerolls it to a value from 0 to 9.
	/// </summary>
	private	static	int	healCheckCount	= UnityEngine.Random.Range( 0, 10 );
	private	static	int	prevTurn		= 0;
	public void TacticsArena( List<GameBattleUnit> units, int target, int turn ) {

		// ターン開始
		if ( turn != prevTurn ) {
			prevTurn = turn;
			ChangeTurnProcess();
		}

		healCheckCount--;

		// 敵味方関係なく指定
		if ( target >= 0 ) {
			// Only skills whose consume cost fits the unit's current MP are candidates.
			var	selectSkills	= _baseUnit.battleSkills.FindAll( x => x.consume <= _baseUnit.nowMp );
			var	selectSkill		= RandomSkill( selectSkills );

			if ( selectSkill == null ) {
				selectSkill	= _baseUnit.masterUnit.inhermitSkill;
			}
			if ( selectSkill != null ) {
				// In this mode, revive skills and the skill with this id are replaced by the
				// inherited skill.
				if ( selectSkill.isRevive || selectSkill.id == 110090 ) {
					selectSkill = _baseUnit.masterUnit.inhermitSkill;
				}
			}
			
			// For a player unit this is true, and RandomTarget then picks heal targets from alive
			// players instead of alive enemies.
			var	isFriendlyFire		= _baseUnit.isPlayer;
			GameBattleUnit	selectTarget	= RandomTarget( units, selectSkill, isFriendlyFire );
			// RandomTarget returns null for all-target skills or when there is no skill, and then
			// the passed target is kept.
			if ( selectTarget != null ) {
				target = selectTarget.id;
			}
			
			masterSkills	= new List<MasterSkillModel>();
			if ( selectSkill != null ) {
				masterSkills.Add( selectSkill );
			}
			
			// 指定の対象があるかチェック
			if ( masterSkills.Count < 1 ) {
				target = -1;
				// This branch only runs when selectSkill is null, which also means inhermitSkill
				// is null here, so a normal attack is issued instead.
				_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.ATTACK, target, -1 );
			}else{
				_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.SKILL, target, masterSkills[0].id );
			}
		}else{
			int	unitCount	= units.Count;
			// With one unit or none, skills with effect target 1 are tried first; with more,
			// target 3 is tried first. The next two searches try 1 and then 3 anyway, so any
			// affordable attack skill of either kind is found.
			masterSkills	= _baseUnit.battleSkills.FindAll( x => x.battleEffect.target == ( unitCount <= 1 ? 1 : 3 ) && x.consume <= _baseUnit.nowMp && x.isAttack == true );
			if ( masterSkills.Count < 1 ) {
				masterSkills	= _baseUnit.battleSkills.FindAll( x => x.battleEffect.target == 1 && x.consume <= _baseUnit.nowMp && x.isAttack == true );
			}
			if ( masterSkills.Count < 1 ) {
				masterSkills	= _baseUnit.battleSkills.FindAll( x => x.battleEffect.target == 3 && x.consume <= _baseUnit.nowMp && x.isAttack == true );
			}
			
			if ( masterSkills.Count < 1 ) {
				_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.ATTACK, target, -1 );
				return;
			}
			
			// 相手のもっとも多いタイプをチェック
			List<int>		tmpOwnsElements	= new List<int>();
			foreach( var u in units ) {
				tmpOwnsElements.Add( u.element );
			}
			// Picks the element held by the most units among values 2 up to dark, and ties keep
			// the lower value. A count must exceed the best so far, and the best starts at 1, so
			// typeElement stays 1 unless an element appears at least twice. Example: elements
			// {3,3,5} give 3, and {2,4} give 1.
			int	typeElement = 1;
			int	maxSizeCheck	= 1;
			for ( int i = 2; i <= ( int )XDefine.GameElementType.ELEMENT_TYPE_DARK; i++ ) {
				if ( tmpOwnsElements.FindAll( x => x == i ).Count > maxSizeCheck ) {
					maxSizeCheck	= tmpOwnsElements.FindAll( x => x == i ).Count;
					typeElement	= i;
				}
			}

			// 弱点属性
			if ( typeElement == ( int )XDefine.GameElementType.ELEMENT_TYPE_WATER ) {	// 水 -> 雷に弱い
				typeElement	= ( int )XDefine.GameElementType.ELEMENT_TYPE_THUNDER;
			}else if ( typeElement == ( int )XDefine.GameElementType.ELEMENT_TYPE_THUNDER ) {	// 雷 -> 土に弱い
				typeElement	= ( int )XDefine.GameElementType.ELEMENT_TYPE_GROUND;
			}else if ( typeElement == ( int )XDefine.GameElementType.ELEMENT_TYPE_GROUND ) {	// 土 -> 水に弱い
				typeElement	= ( int )XDefine.GameElementType.ELEMENT_TYPE_WATER;
			}else if ( typeElement == ( int )XDefine.GameElementType.ELEMENT_TYPE_LIGHT ) {	// 光 -> 闇に弱い
				typeElement	= ( int )XDefine.GameElementType.ELEMENT_TYPE_DARK;				
			}else if ( typeElement == ( int )XDefine.GameElementType.ELEMENT_TYPE_DARK ) {	// 闇 -> 光に弱い
				typeElement	= ( int )XDefine.GameElementType.ELEMENT_TYPE_LIGHT;				
			}

			List<MasterSkillModel>	selectElementSkills	= masterSkills.FindAll( x => x.element == typeElement );
			if ( selectElementSkills.Count > 0 ) {
				// スキル内でもっともダメージソースが高い属性を使用する
				selectElementSkills.Sort( ( x, y ) => x.value - y.value );
				selectElementSkills.Reverse();
				_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.SKILL, -1, selectElementSkills[0].id );
			}else{
				// スキル内でもっともダメージソースが高い属性を使用する
				masterSkills.Sort( ( x, y ) => x.value - y.value );
				masterSkills.Reverse();
				_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.SKILL, -1, masterSkills[0].id );
			}
		}
	}

	private void	ChangeTurnProcess() {
		
	}

	private MasterSkillModel	RandomSkill( List<MasterSkillModel> skills ) {
		
		// This sorts the caller's list in place, ascending by value, and gives index i the weight
		// 10 + 10*i. Example: three skills get weights 10, 20 and 30, so the highest-value skill
		// has the largest weight.
		skills.Sort( ( x, y ) => x.value - y.value );
		
		List<int>		weightPower	= new List<int>();
		for ( int i = 0; i < skills.Count; i++ ) {
			weightPower.Add( ( int )( 10 + ( 10 * i ) ) );
		}

		int	randomIndex	= GameValue.GetRandomIndex( weightPower.ToArray() );
		// An index outside the list returns null, and the caller then falls back to the inherited
		// skill.
		if ( randomIndex >= skills.Count || randomIndex < 0 ) {
			return	null;
		}
		
		return	skills[randomIndex];
	}
		
	private GameBattleUnit	RandomTarget( List<GameBattleUnit> units, MasterSkillModel skill, bool isPlayer ) {
		if ( skill == null ) {
			return	null;
		}
		
		MasterEffectModel	effect	= skill.battleEffect;
		// All-target skills need no unit, so null is returned and the caller keeps its own target.
		if ( effect.IsTargetAll() ) {
			return	null;
		}

		if ( effect.IsTargetSingle() ) {
			if ( effect.isHeal() ) {
				List<GameBattleUnit>	healTargetUnits	= null;
				if ( isPlayer ) {
					healTargetUnits	= BaseGameBattle.GetUnitByAlivePlayers();
				}else{
					healTargetUnits	= BaseGameBattle.GetUnitByAliveEnemies();
				}
				
				// Sorting by current HP ascending makes index 0 the lowest-HP ally. That ally is
				// healed if IsHpSub holds for it, and otherwise the unit targets itself.
				healTargetUnits.Sort( ( x, y ) => x.nowHp - y.nowHp );
				
				if ( healTargetUnits[0].IsHpSub() ) {
					
					return	healTargetUnits[0];
				}else{
					return	_baseUnit;
				}
			}else if ( effect.IsTargetEnemy() == false ) {
				// 敵以外の単体対象の場合は自分
				return	_baseUnit;
			}
		}
		
		// Single-target enemy skills, and skills that are neither all-target nor single-target, go
		// to the weighted pick by list position.
		return	RandomTarget( units );
	}

	/// <summary>
	/// Weights 100, 50, 30 and 20 favour the first units in the list. Slots from units.Count
	/// onwards are set to 0. With 3 units that gives 100, 50, 30, 0. The four weights cover at
	/// most four units.
	/// </summary>
	private GameBattleUnit	RandomTarget( List<GameBattleUnit> units ) {
		
		// With one unit or fewer, the first unit is returned without a random draw.
		int	sumWeight	= units.Count;
		if ( sumWeight > 1 ) {
			int[]	removeWeight	= ( int[] )weightUnits.Clone();
			for ( int i = units.Count; i < removeWeight.Length; i++ ) {
				removeWeight[i] = 0;
			}

			int randomCheck	= GameValue.GetRandomIndex( removeWeight );
			
			GameBattleUnit b = ( GameBattleUnit )units[randomCheck];
			return	b;
		}else{
			return	units[0];
		}
	}
		
	/// <summary>
	/// Returns a target id and may replace the masterSkills field, filling it only while it is
	/// still empty. At full MP it takes every enabled skill, highest value first. When heal skills
	/// exist and the countdown is due, it takes heal skills aimed at an endangered enemy. When
	/// attack skills exist, it picks a weighted target and filters attack skills by that target's
	/// weak elements.
	/// </summary>
	private int	SkillTargetSelect( List<MasterSkillModel> enableSkills, List<GameBattleUnit> units, int target ) {

		List<MasterSkillModel>	enabledAttackSkills	= enableSkills.FindAll( x => x.isAttack == true );
		List<MasterSkillModel>	enabledHealSkills	= enableSkills.FindAll( x => x.isHeal == true );

		GameBattleUnit	tmpTargetUnit	= units[0];
		
		int	len	= enableSkills.Count;
		if ( len > 0 ) {
			if ( _baseUnit.IsMaxMp() ) {
				enableSkills.Sort( ( x, y ) => y.value - x.value );
				masterSkills	= enableSkills;
			}
		
			// check heal
			if ( enabledHealSkills.Count > 0 ) {
				bool	isDenger			= false;
				GameBattleUnit	subUnit	= null;

				if ( healCheckCount <= 0 ) {
					var	enemyUnits	= BaseGameBattle.GetUnitByAliveEnemies();
					foreach( var u in enemyUnits ) {
						if ( u.IsHpDenger() ) {
							isDenger	= true;
							subUnit		= u;
							break;
						}
					}
					// チェックするカウンターを初期化
					healCheckCount	= UnityEngine.Random.Range( 0, 10 );
				}
				
				// dengerに
				if ( isDenger ) {
					if ( masterSkills.Count < 1 ) {
						masterSkills	= enabledHealSkills.FindAll( x => x.battleEffect.IsTargetAll() );
					}
					if ( masterSkills.Count < 1 ) {
						masterSkills	= enabledHealSkills;
					}
					target			= subUnit.id;
				}
			}
			
			// may be attack
			if ( enabledAttackSkills.Count > 0 ) {
				int[]	removeWeight	= new int[] { 100, 50, 30, 20 };
				for ( int i = units.Count - 1; i < removeWeight.Length; i++ ) {
					removeWeight[i] = 0;
				}
	
				int randomCheck	= GameValue.GetRandomIndex( removeWeight );
				
				GameBattleUnit b = ( GameBattleUnit )units[randomCheck];
	
				tmpTargetUnit	= b;
				target			= tmpTargetUnit.id;
				
				// 弱点属性に変更？
				int		loadElement	= tmpTargetUnit.MyWeakElement1();
				if ( masterSkills.Count < 1 ) {
					masterSkills	= enabledAttackSkills.FindAll( x => x.battleEffect.IsTargetEnemyAll() && x.element == loadElement );
				}
				
				// MyWeakElement2 derives a second element from the first, and this fallback takes
				// skills of any element other than that one.
				if ( masterSkills.Count < 1 ) {
					loadElement	= tmpTargetUnit.MyWeakElement2( loadElement );
					masterSkills	= enabledAttackSkills.FindAll( x => x.battleEffect.IsTargetEnemyAll() && x.element != loadElement );
				}

				if ( masterSkills.Count < 1 ) {
					loadElement		= tmpTargetUnit.MyWeakElement1();
					masterSkills	= enabledAttackSkills.FindAll( x => x.battleEffect.IsTargetEnemySingle() && x.element == loadElement );
				}

				if ( masterSkills.Count < 1 ) {
					loadElement		= tmpTargetUnit.MyWeakElement2( loadElement );
					masterSkills = enabledAttackSkills.FindAll( x => x.battleEffect.IsTargetEnemySingle() && x.element != loadElement );
				}
			}
		}else{
			Debug.Log("使用できるスキルがない");
		}

		return	target;
	}
}
