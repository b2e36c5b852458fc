/*
 * Keeps skill master rows in a static list that Set rebuilds from JSON, with per-skill values read
 * from each row's JSON. Some values are cached on first read in nullable fields: the exclusive
 * weapon id, the SP cost and the not-inheritable flag. The not-inheritable flag is looked up in
 * MasterJobSkillModel, and it then drives both the extension permission and the choice of frame
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterSkillModel : CommonSkillModel {
	public MasterSkillModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	private static List<MasterSkillModel> list = new List<MasterSkillModel>();

	public static MasterSkillModel Find(Predicate<MasterSkillModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterSkillModel> FindAll(Predicate<MasterSkillModel> match)
	{
		return list.FindAll(match);
	}

	public static void Set(object jsonString)
	{
		list = new List<MasterSkillModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterSkillModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	// 効果モード (MasterEffectModel.mode, GameWord: 1=特技 2=呪文 3=パッシブ)
	public enum ModeType {
		SP = 1,
		MAGIC = 2,
		PASSIVE = 3,
	}

	// 効果タイプ (MasterEffectModel.type, GameBattleCal.Damage: 2=魔法 3=ブレス 6=回復魔法 7=回復)
	public enum TypeType {
		MAGIC = 2,
		BREATH = 3,
		HP_HEAL = 6,
		HP_HEAL_SP = 7,
		ATTACK_HEAL = 10,
		KILL_HEAL = 11,
		KILL_HEAL_LIMIT = 12,
	}

	// 専用武器ID
	private int? _googWeapon = null;
	public int goodWeapon { get {
			// The JSON value is read on the first access only and stored in the nullable field.
			// Later reads return the stored value without parsing again.
			return (int)(_googWeapon == null ? _googWeapon = jsonObject.GetInt("good_weapon") : _googWeapon);
		} }

	// 消費SP
	private int? _consume = null;
	public int consume { get {
			// Cached the same way as the weapon id. The cost feeds GetConsumeBaseRate and
			// IsConsumeSpMaxSkill.
			return (int)(_consume == null ? _consume = jsonObject.GetInt("consume") : _consume);
		} }

	public int cutInType { get { return jsonObject.GetInt("cut_in_type"); } }

	/// <summary>
	/// This gives the SP cost as a fraction of the SP maximum. Because spMax is a float, the
	/// division is not integer division: a cost of 3 with a maximum of 5 gives 0.6.
	/// </summary>
	public float GetConsumeBaseRate(){
		float spMax = MasterDefineModel.GetSpMax ();
		return consume / spMax;
	}

	/// <summary>
	/// マスタースキル継承不可フラグ
	/// </summary>
	private bool? _inNotInherit = null;
	public bool isNotInherit { get {
			// Only the first job-skill row with this skill id is used. A skill with no such row is
			// treated as inheritable. The result is cached, so a later reload of job-skill rows
			// does not change it.
			if (_inNotInherit == null) {
				MasterJobSkillModel masterJobSkill = MasterJobSkillModel.Find (x => x.masterSkillId == id);
				if (masterJobSkill != null) {
					_inNotInherit = masterJobSkill.isNotInherit;
				} else {
					_inNotInherit = false;
				}
			}
			return (bool)_inNotInherit;
		}
	}

	/// <summary>
	/// マスタースキル拡張可能フラグ
	/// </summary>
	public override bool isEnableMaterialSkillExtend
	{
		get
		{
			bool res = isEnableSkillExtend;
			// Extension is allowed only when the base flag allows it and the skill can be
			// inherited.
			if (res) {
				res = !isNotInherit;
			}
			return res;
		}
	}

	/// <summary>
	/// マスタースキル継承不可の場合は通常のスキル枠を返す
	/// </summary>
	/// <value>The name of the frame sprite.</value>
	public override string frameSprite {
		get {
			// The not-inheritable check comes first, so such a skill gets the plain frame even if
			// its SP cost is at the maximum.
			if (isNotInherit) {
				return base.frameSprite;
			}
			if (IsConsumeSpMaxSkill) {
				return base.frameSpriteSp5;
			} else {
				return base.frameSpriteSp;
			}
		}
	}

	/// <summary>
	/// SP消費最大（5）のスキルかどうか.
	/// </summary>
	/// <value><c>true</c> if is consume sp max skill; otherwise, <c>false</c>.</value>
	public bool IsConsumeSpMaxSkill {
		get { 
			// The comparison uses >=, so any cost at or above the defined maximum counts as a
			// max-SP skill.
			if (this.consume >= MasterDefineModel.GetSpMax ()) {
				return true;
			}
			return false;
		}
	}
}
