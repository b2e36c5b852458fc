/*
 * Chooses an automatic command for one unit from its usable skills and passes it to
 * SetCommandForAuto. When units is not empty, it targets the first unit, or for a player the enemy
 * in the party slot selected in BattleAction. It then tries, in order: heal skills on itself when
 * IsAutoHeal holds, attack skills of the target's weak element, other attack skills, and isOther
 * skills at full MP, using the highest value found. With no usable skill it falls back to the
 * inherited skill and then a normal attack. An empty units list leads to a search of battleSkills
 * by MP cost.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameBattleUnitAITacticsTypeFull {
	GameBattleUnit	_baseUnit;

	public GameBattleUnitAITacticsTypeFull( GameBattleUnit unit ) {
		_baseUnit = unit;
	}

	public void TacticsType2AI( List<GameBattleUnit> units ) {
		List<MasterSkillModel>		masterSkills	= new List<MasterSkillModel>();

		// An empty list gives -1 and takes the else branch. Otherwise the first unit is the
		// default target.
		int	target = units.Count > 0 ? units[0].id : -1;
		// 選択制
		if ( target >= 0 ) {
			GameBattleUnit	selectUnit	= units[0];
			// A selectTargetEnemy above zero names a chosen enemy slot. If no enemy in units has
			// that slot, the default target stays.
			if ( _baseUnit.isPlayer && BattleAction.Instance.selectTargetEnemy > 0 ) {
				if ( units.Find( x => x.partyMember == BattleAction.Instance.selectTargetEnemy && x.isEnemy == true ) != null ) {
					selectUnit	= units.Find( x => x.partyMember == BattleAction.Instance.selectTargetEnemy && x.isEnemy == true );
					target		= selectUnit.id;
				}
			}
			
			// Usability is decided by each skill's IsEnableUsedSkill, unlike the MP-cost filter in
			// the empty-list branch.
			var	enableSkills	= _baseUnit.battleGameSkills.FindAll( x => x != null && x.IsEnableUsedSkill() == true );
			var	myMasterSkills	= new List<MasterSkillModel>();
			foreach( var s in enableSkills ) {
				myMasterSkills.Add( s.masterSkill );
			}
			
			bool	isAutoHeal	= _baseUnit.IsAutoHeal();
			if ( isAutoHeal ) {
				masterSkills	= myMasterSkills.FindAll( x => x.isHeal == true );
				if ( masterSkills.Count >= 1 ) {
					// Heal skills are aimed at this unit itself, and only when at least one was
					// found.
					target	= _baseUnit.id;
				}
			}
			
			// 弱点属性
			int	typeElement = selectUnit.MyWeakElement1();

			// 敵対象
			if ( masterSkills.Count < 1 ) {
				masterSkills	= myMasterSkills.FindAll( x => x.battleEffect.IsTargetEnemy() == true && x.isAttack == true && x.element == typeElement );
			}

			// 弱点属性 + 通常属性から探す
			if ( masterSkills.Count < 1 ) {
				typeElement = selectUnit.MyWeakElement2( typeElement );
				masterSkills	= myMasterSkills.FindAll( x => x.battleEffect.IsTargetEnemy() == true && x.isAttack == true && x.element != typeElement );
			}
			
			// その他
			if ( masterSkills.Count < 1 && _baseUnit.IsMaxMp() ) {
				masterSkills	= myMasterSkills.FindAll( x => x.isOther == true );
				// isOther skills are issued with target -1.
				target			= -1;
			}
			
			if ( masterSkills.Count < 1 ) {
				MasterSkillModel	inheritSkill	= _baseUnit.masterUnit.inhermitSkill;
				if ( inheritSkill != null ) {
					target	= -1;
					_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.SKILL, target, inheritSkill.id );
				}else{
					_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.ATTACK, target, -1 );
				}
			}else{
				// Sorting by y.value - x.value puts the highest value first, so index 0 is issued.
				masterSkills.Sort( ( x, y ) => y.value - x.value );
				_baseUnit.SetCommandForAuto( ( int )GameUnitModel.ActionType.SKILL, target, masterSkills[0].id );
			}
			
		}else{
			int	unitCount	= units.Count;
			// Units is empty here, so unitCount is 0, skills with effect target 1 are searched
			// first and target 3 is the fallback, and target stays -1.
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
			int	typeElement = 1;
			int	maxSizeCheck	= 1;
			for ( int i = 2; i <= ( int )XDefine.GameElementType.ELEMENT_TYPE_DARK; i++ ) {
				if ( tmpOwnsElements.FindAll( x => x == i ).Count > maxSizeCheck ) {
					maxSizeCheck	= tmpOwnsElements.FindAll( x => x == i ).Count;
					typeElement	= i;
				}
			}

			// 自分の弱点を使用する
			typeElement = _baseUnit.MyWeakElement1();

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
}
