/*
 * Counts how many copies of one master skill a unit holds, and derives the bonus and the SP need
 * from that count. The public constructors differ only in which skill list they count. Only the
 * battle constructor keeps the unit, and ConsumeHold and IsEnableUsedSkill need it.
 */
using System.Collections.Generic;

/// <summary>
/// ユニットが持つスキル（同じスキルの重ね数 count を持つ）
/// 重ねた分だけ plus が増え、威力と追加効果の確率が上がる
/// </summary>
public class GameSkillModel
{
	private MasterSkillModel _masterSkill;
	private GameBattleUnit battleUnit = null;
	private int _count = 0;

	// バトルユニットのスキル
	public GameSkillModel(int masterSkillId, GameBattleUnit unit) : this(masterSkillId, unit.allSkills)
	{
		battleUnit = unit;
	}

	// 編成・継承画面のスキル
	public GameSkillModel(InterfaceModel unit, int masterSkillId) : this(masterSkillId, unit.validDupSkills)
	{
	}

	// isJob : ジョブスキルも重ね数に数える
	public GameSkillModel(CommonUnitModel unit, int masterSkillId, bool isJob) : this(masterSkillId, isJob ? unit.validDupSkills2 : unit.validDupSkills)
	{
	}

	private GameSkillModel(int masterSkillId, List<MasterSkillModel> skills)
	{
		_masterSkill = MasterSkillModel.Find(x => x.id == masterSkillId);
		// Null entries are ignored, and a skill the unit does not hold gives count 0 and plus 0.
		_count = skills.FindAll(x => x != null && x.id == masterSkillId).Count;
	}

	public MasterSkillModel masterSkill
	{
		get { return _masterSkill; }
	}

	// 重ね数
	public int count
	{
		get { return _count; }
	}

	// 強化値（1枚目を除いた重ね数）
	public int plus
	{
		get { return _count > 1 ? _count - 1 : 0; }
	}

	// 追加効果の確率倍率（強化値1つにつき10%）
	public float effectHitRate
	{
		// Three copies give plus 2 and a rate of 1.2.
		get { return 1f + plus * 0.1f; }
	}

	// 消費SP
	public int consume
	{
		get { return _masterSkill == null ? 0 : _masterSkill.consume; }
	}

	// 既に登録したスキルコマンドの消費SPを含めた必要SP
	public int ConsumeHold
	{
		get {
			int result = consume;
			if (battleUnit == null) return result;
			foreach (Dictionary<int, int> command in battleUnit.commands) {
				// Reads each queued command by key, with 1 as the action type and 3 as the skill
				// id.
				if (command[1] != (int)GameBattleUnit.ActionCommandType.Skill) continue;
				MasterSkillModel skill = MasterSkillModel.Find(x => x.id == command[3]);
				// consume 10 with two queued skills costing 5 and 8 needs 23 SP.
				if (skill != null) result += skill.consume;
			}
			return result;
		}
	}

	// SPが足りていて使えるか
	public bool IsEnableUsedSkill()
	{
		if (_masterSkill == null || battleUnit == null) return false;
		return battleUnit.nowMp >= ConsumeHold;
	}
}
