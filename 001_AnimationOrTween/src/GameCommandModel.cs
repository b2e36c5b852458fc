/*
 * Resolves one battle command into the skill or item behind it. It then answers what the battle
 * asks: effect type, target kind, values, element, hit count, hit and critical rolls, and which
 * units are hit. The constructor finds the skill among the unit's battle skills, or the user item
 * by id. Every property falls back to a normal-attack default when no skill, item or effect was
 * found. DrawTargets reads the live unit lists from BaseGameBattle on each call, so repeated calls
 * can return different units.
 */
using System.Collections.Generic;

/// <summary>
/// バトルのコマンド1つ分（攻撃・スキル・道具・防御・集中）
/// target はユニットID（-1 なら効果の対象から選ぶ）、commandId はスキルのマスターID または ユーザーアイテムID
/// </summary>
public class GameCommandModel
{
	private GameBattleUnit unit;
	private int actionType;
	private int target;

	public GameSkillModel gameSkill = null;
	public MasterSkillModel masterSkill = null;
	public MasterItemModel masterItem = null;
	public MasterEffectModel masterEffect = null;

	public GameCommandModel(GameBattleUnit unit, int actionType, int target, int commandId)
	{
		this.unit = unit;
		this.actionType = actionType;
		this.target = target;

		if (actionType == (int)GameBattleUnit.ActionCommandType.Skill) {
			// Reuses the unit's existing skill entry so its stack count is kept, and otherwise a
			// new entry is counted from the unit's allSkills.
			gameSkill = unit.battleGameSkills.Find(x => x.masterSkill != null && x.masterSkill.id == commandId);
			if (gameSkill == null) {
				gameSkill = new GameSkillModel(commandId, unit);
			}
			masterSkill = gameSkill.masterSkill;
			masterEffect = masterSkill == null ? null : masterSkill.battleEffect;
		} else if (actionType == (int)GameBattleUnit.ActionCommandType.Item) {
			// commandId is a user item id here, and an unknown id leaves masterItem and
			// masterEffect null, so every property then gives the normal-attack default.
			UserItemModel userItem = UserItemModel.Find(x => x.id == commandId);
			masterItem = userItem == null ? null : userItem.masterItem;
			masterEffect = masterItem == null ? null : masterItem.battleEffect;
		}
	}

	private CommonSkillModel skillOrItem
	{
		// Skill takes priority over item, and for any action other than Skill or Item both are
		// null.
		get { return masterSkill != null ? (CommonSkillModel)masterSkill : masterItem; }
	}

	public bool isRevive
	{
		get { return skillOrItem != null && skillOrItem.isRevive; }
	}

	// 効果の種類（通常攻撃は GameBattleCal.Damage と同じく 1：物理ダメージ）
	public int effectType
	{
		get { return masterEffect != null ? masterEffect.type : 1; }
	}

	// 効果の対象（通常攻撃は敵単体）
	public int effectTarget
	{
		get { return masterEffect != null ? masterEffect.target : (int)MasterEffectModel.TargetType.EnemySingle; }
	}

	// 効果値（通常攻撃は50＝倍率1.0）
	public int value1
	{
		get { return skillOrItem != null ? skillOrItem.value : 50; }
	}

	public int value2
	{
		get { return skillOrItem != null ? skillOrItem.value2 : 0; }
	}

	// 属性（通常攻撃はユニットの属性）
	public int element
	{
		get { return skillOrItem != null ? skillOrItem.element : unit.element; }
	}

	// 攻撃回数（ランダム対象は対象の数で回数を表す）
	public int attackCount
	{
		get {
			// Random-target effects return 1 here because AddRandom already adds one entry per
			// hit, so count 3 gives three targets and attackCount 1; a count of 0 or 1 also gives
			// 1.
			if (masterEffect == null || isRandomTarget) return 1;
			return masterEffect.count > 1 ? masterEffect.count : 1;
		}
	}

	private bool isRandomTarget
	{
		get {
			int t = effectTarget;
			return t == (int)MasterEffectModel.TargetType.EnemyRandom || t == (int)MasterEffectModel.TargetType.PlayerRandom || t == (int)MasterEffectModel.TargetType.AllRandom;
		}
	}

	// 命中判定
	public bool DrawHit(GameBattleUnit attacker, GameBattleUnit defender)
	{
		if (masterEffect == null) {
			// Normal attacks roll on hit minus avoid, so battleHit 90 against battleAvoid 15
			// passes 75 to RandHit.
			return GameBattleCal.RandHit(attacker.battleHit - defender.battleAvoid);
		}
		// 味方への効果は回避されない
		if (attacker.isPlayer == defender.isPlayer) {
			return GameBattleCal.RandEffectHit(masterEffect, attacker.battleHitAdd);
		}
		return GameBattleCal.RandEffectHit(masterEffect, attacker.battleHitAdd - defender.battleAvoid);
	}

	// クリティカル判定
	public bool DrawCritical(GameBattleUnit attacker, GameBattleUnit defender)
	{
		if (masterEffect == null) {
			return GameBattleCal.RandHit(attacker.battleCritical);
		}
		return GameBattleCal.RandEffectCritical(masterEffect, attacker.battleCriticalAdd);
	}

	// 対象ユニット
	public List<GameBattleUnit> DrawTargets(GameBattleUnit attacker)
	{
		List<GameBattleUnit> result = new List<GameBattleUnit>();
		// Guard and Charge target nobody and return an empty list.
		if (actionType == (int)GameBattleUnit.ActionCommandType.Guard || actionType == (int)GameBattleUnit.ActionCommandType.Charge) {
			return result;
		}
		// The sides are swapped for enemy attackers, so enemies always means the attacker's living
		// opponents.
		List<GameBattleUnit> enemies = attacker.isEnemy ? BaseGameBattle.GetUnitByAlivePlayers() : BaseGameBattle.GetUnitByAliveEnemies();
		List<GameBattleUnit> friends = attacker.isEnemy ? BaseGameBattle.GetUnitByAliveEnemies() : BaseGameBattle.GetUnitByAlivePlayers();
		// 蘇生は倒れた味方が対象
		if (isRevive) {
			// Revive replaces only the friend list with fallen allies, and enemies stay the living
			// opponents.
			friends = attacker.isEnemy ? BaseGameBattle.GetUnitByDeadEnemies() : BaseGameBattle.GetUnitByDeadPlayers();
		}
		switch ((MasterEffectModel.TargetType)effectTarget) {
		case MasterEffectModel.TargetType.PlayerSingle:
			AddSingle(result, friends, true);
			break;
		case MasterEffectModel.TargetType.EnemyAll:
			result.AddRange(enemies);
			break;
		case MasterEffectModel.TargetType.PlayerAll:
			result.AddRange(friends);
			break;
		case MasterEffectModel.TargetType.Oneself:
			// A self-effect adds nothing if the attacker is already down.
			if (attacker.isAlive) result.Add(attacker);
			break;
		case MasterEffectModel.TargetType.EnemyRandom:
			AddRandom(result, enemies);
			break;
		case MasterEffectModel.TargetType.PlayerRandom:
			AddRandom(result, friends);
			break;
		case MasterEffectModel.TargetType.AllRandom:
			List<GameBattleUnit> all = new List<GameBattleUnit>(enemies);
			all.AddRange(friends);
			AddRandom(result, all);
			break;
		default:
			// EnemySingle and any target kind not listed above pick one living opponent.
			AddSingle(result, enemies, false);
			break;
		}
		return result;
	}

	// 指定のユニット、いなければ（味方なら一番HPの割合が低い、敵ならランダムな）ユニット
	private void AddSingle(List<GameBattleUnit> result, List<GameBattleUnit> units, bool isFriend)
	{
		// An empty side gives no target.
		if (units.Count < 1) return;
		GameBattleUnit select = units.Find(x => x.id == target);
		if (select == null && isFriend) {
			// Sorts units in place by damageRate, highest first, with ties going to the lower id,
			// so damageRate 70 comes before 40.
			units.Sort((x, y) => x.damageRate == y.damageRate ? x.id - y.id : y.damageRate - x.damageRate);
			select = units[0];
		}
		if (select == null) {
			// Only the enemy side reaches this random pick, because the friend branch always takes
			// units[0].
			select = units[UnityEngine.Random.Range(0, units.Count)];
		}
		result.Add(select);
	}

	// 効果の攻撃回数ぶんランダムに選ぶ（重複あり）
	private void AddRandom(List<GameBattleUnit> result, List<GameBattleUnit> units)
	{
		if (units.Count < 1) return;
		// Count 3 on a side of two units adds three picks, so one unit can appear twice.
		int count = masterEffect != null && masterEffect.count > 1 ? masterEffect.count : 1;
		for (int i = 0; i < count; i++) {
			result.Add(units[UnityEngine.Random.Range(0, units.Count)]);
		}
	}
}
