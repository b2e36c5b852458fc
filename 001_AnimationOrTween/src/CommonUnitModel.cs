/*
 * Holds one unit's record and derives its levels, skills and battle stats from that record plus
 * master-data lookups. Each stat is built in layers: a base value from the level curve plus two
 * support-character shares, then a skill bonus and an equipment bonus, and the fixed getters add
 * these layers together. Base, skill and equipment values are each cached behind a flag. The skill
 * and equipment bonuses read the cached base stats, so ReloadStatus has to run before
 * ReloadSkillStatus and ReloadEquipStatus for them to use fresh values. Skill lists come from
 * per-unit added skills, job skills cached by main job level, and crystal skills cached by the
 * crystal's job id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CommonUnitModel : CommonModel, InterfaceModel
{
	#region Serialize Field.

	/// <summary>
	/// Cached crystal skill list, kept together with tempCrystalSkillNumber, which holds the job id
	/// the list was built for; the -1 start value and the null check make the first read build the
	/// list.
	/// </summary>
	private List<MasterSkillModel> _crystalSkill;

	private int tempCrystalSkillNumber = -1;

	/// <summary>
	/// Is 0 in this class, so extendLv is 0 and maxLv equals normalLvMax unless a subclass
	/// overrides this.
	/// </summary>
	public virtual int powerUpCount {
		get {
			return 0;
		}
	}

	/// <summary>
	/// クリスタル番号を返す
	/// </summary>
	/// <returns>The crystal.</returns>
	public virtual int crystal {
		get {
			// Stored under the "crystal" key of the same JSON object the setter writes to;
			// crystalUnit and crystalJob redo their lookups on every read, so a new value takes
			// effect at once.
			return jsonObject.GetInt("crystal");
		}
		set {
			jsonObject.SetInt("crystal", value);
		}
	}

	/// <summary>
	/// クリスタルに記載されているユニットの取得
	/// </summary>
	/// <returns>The unit.</returns>
	public virtual MasterUnitModel crystalUnit {
		get {
			// Runs a fresh predicate search on each read; crystalJob checks the result for null,
			// which covers a crystal value that matches no unit.
			return MasterUnitModel.Find(x => x.id == crystal);
		}
	}

	/// <summary>
	/// クリスタルに記載されているジョブの取得
	/// </summary>
	/// <returns>The master job.</returns>
	public virtual MasterJobModel crystalJob {
		get {
			return crystalUnit != null ? crystalUnit.masterJob : null;
		}
	}

	/// <summary>
	/// 有効なクリスタルスキルを返す
	/// </summary>
	/// <value>The valid crystal skills.</value>
	public virtual List<MasterSkillModel> crystalSkill {
		get {
			// crystalJob repeats the unit lookup on every access, and this getter reads it up to
			// four times. A fresh empty list is returned when there is no crystal job.
			if (crystalJob == null)
			{
				return new List<MasterSkillModel>();
			}
			else
			{
				// The only cache key is the job id, so a change of element or of the job's
				// maxLevel under the same job id still returns the old list. The cached list
				// itself is handed out, so changes a caller makes to it stay in it until the next
				// rebuild.
				if (tempCrystalSkillNumber != crystalJob.id || _crystalSkill == null)
				{
					tempCrystalSkillNumber = crystalJob.id;
					// Passes the crystal job's maxLevel as the level argument, while jobSkills
					// passes the unit's current main job level.
					_crystalSkill = MasterJobSkillModel.GetValidSkills(crystalJob.id, crystalJob.maxLevel, element);
				}
				return _crystalSkill;
			}
		}
	}
	
	
	// 設計士支援クリスタル
	public virtual MasterJobCharaModel masterJobChara
	{
		// The ?? also falls back when a crystal job exists but its masterJobChara is null.
		get {
			// The support record is the one of the crystal unit's job. Without a crystal it falls
			// back to the record of id 1 that originJobChara uses.
			return (crystalJob != null ? crystalJob.masterJobChara : null) ?? originJobChara;
		}
	}
	public virtual MasterJobCharaModel originJobChara
	{
		get {
			// Looked up by a fixed id on every read. With no crystal, masterJobChara returns this
			// same record, so each GetLv method adds its share twice.
			return MasterJobCharaModel.Find(x => x.id == 1);
		}
	}
	
	
	/// <summary>
	/// 有効なスキルを返す
	/// </summary>
	/// <value>The valid skills.</value>
	public virtual List<MasterSkillModel> validSkills {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			// Removes repeated active skills but keeps every copy of a passive skill. Example: [A,
			// A, P, P] with P passive gives [A, P, P]. Repeats are found with List.Contains, and
			// order follows validDupSkills.
			foreach (MasterSkillModel skill in validDupSkills) {
				if (!result.Contains(skill) || skill.isPassive) {
					result.Add (skill);
				}
			}
			return result;
		}
	}	
	
	/// <summary>
	/// 有効なスキルを返す（重複スキルありバージョン）
	/// </summary>
	/// <value>The valid skills.</value>
	public virtual List<MasterSkillModel> validDupSkills {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			// Holds only the added skills; validDupSkills2 also appends jobSkills, and neither
			// version removes repeats.
			result.AddRange (addSkills);
			return result;
		}
	}
	
	/// <summary>
	/// 有効なスキルを返す（重複スキルありバージョン）（ジョブスキル分を加える）
	/// </summary>
	/// <value>The valid skills.</value>
	public virtual List<MasterSkillModel> validDupSkills2 {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			result.AddRange (addSkills);
			result.AddRange (jobSkills);
			return result;
		}
	}
	
	/// <summary>
	/// 有効なジョブスキルを返す
	/// </summary>
	/// <value>The valid skills.</value>
	public virtual List<MasterSkillModel> validJobSkills {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			result.AddRange (jobSkills);

			// Sub job skills are queried again on each read, using the base job's level. They are
			// appended only when the current job and the base job differ, so a unit whose two jobs
			// match gets the main list only.
			if (mainJob.id != subJob.id) {
				result.AddRange (MasterJobSkillModel.GetValidSkills(subJob.id, subJobLv, element));
			}
			
			return result;
		}
	}

	/// <summary>
	/// Main job level the jobSkillsCache list was built for; 0 means not built yet.
	/// </summary>
	private int cacheJobSkillsCacheNowUserJobLv = 0;
	private List<MasterSkillModel> jobSkillsCache = null;
	public virtual List<MasterSkillModel> jobSkills
	{
		get
		{
			// The key is only the level. A change to another main job at the same level returns
			// the old job's list, and a main job level of 0 rebuilds on every read.
			if (cacheJobSkillsCacheNowUserJobLv == 0 || cacheJobSkillsCacheNowUserJobLv != mainJobLv)
			{
				cacheJobSkillsCacheNowUserJobLv = mainJobLv;
				jobSkillsCache = MasterJobSkillModel.GetValidSkills(mainJob.id, mainJobLv, element);
			}
			return jobSkillsCache;
		}
	}
	

	/// <summary>
	/// 追加で覚えるスキル
	/// </summary>
	/// <value>The valid skills.</value>
	public virtual List<MasterSkillModel> addSkills {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			// Queries this unit's added skills by id on each read; entries whose masterSkill is
			// null are dropped.
			List<UserUnitSkillModel> skills = UserUnitSkillModel.GetAddSkills(id);
			foreach (UserUnitSkillModel skill in skills) {
				if (skill.masterSkill != null) {
					result.Add (skill.masterSkill);
				}
			}
			return result;
		}
	}

	/// <summary>
	/// パッシブスキルを返す.
	/// </summary>
	public virtual List<MasterSkillModel> passiveSkills {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			// Holds at most one entry, the unit's passive skill. GetAddEffectValues sums over this
			// list, so it is the only source of the skill stat bonuses and of hit, avoid and
			// critical.
			MasterSkillModel skill = passiveSkill;
			if (skill != null) {
				result.Add (skill);
			}
			return result;
		}
	}
	
	/// <summary>
	/// All five slots return null in this class. The no-argument GetEquip methods therefore give 0
	/// here unless a subclass supplies items.
	/// </summary>
	public virtual MasterItemModel equip_1 {
		get {
			return null;
		}
	}
	
	public virtual MasterItemModel equip_2 {
		get {
			return null;
		}
	}
	
	public virtual MasterItemModel equip_3 {
		get {
			return null;
		}
	}
	
	public virtual MasterItemModel equip_4 {
		get {
			return null;
		}
	}
	
	public virtual MasterItemModel equip_5 {
		get {
			return null;
		}
	}
	
	/// <summary>
	/// Maps item category numbers 4 through 8 onto slots 1 through 5; for example, category 6
	/// returns equip_3, and any other number returns null.
	/// </summary>
	public MasterItemModel GetEquip (int category) {
		if (category == 4) {
			return equip_1;
		} else if (category == 5) {
			return equip_2;
		} else if (category == 6) {
			return equip_3;
		} else if (category == 7) {
			return equip_4;
		} else if (category == 8) {
			return equip_5;
		}
		
		return null;
	}
	

	
	#endregion
	
	
	#region Property

	/// <summary>
	/// Clearing the flags makes the next read of each base stat run its GetLv method again with the
	/// current lv. The reads below go to the backing fields, not the properties, so the
	/// recomputation happens on the next property read, for example inside ReloadSkillStatus.
	/// </summary>
	public void ReloadStatus ()
	{
		_getHp = false;
		_getMp = false;
		_getAtk = false;
		_getDef = false;
		_getSpd = false;
		_getMat = false;
		_getMdf = false;

		int check = 0;

		// Reads the stored values without setting any flag.
		check = _hp;
		check = _mp;
		check = _atk;
		check = _def;
		check = _spd;
		check = _mat;
		check = _mdf;
	}
	
	/// <summary>
	/// Flag and cached value for hp; the other six base stats use the same pairing below.
	/// </summary>
	bool _getHp = false;
	int _hp = 0;

	public override int hp {
		get {
			if (_getHp == false)
			{
				_getHp = true;
				// Computed once from the current lv with no power-up count; later level changes
				// stay hidden until ReloadStatus clears the flag.
				_hp = GetLvHp (lv);
			}
			
			return _hp;
		}
	}

	bool _getMp = false;
	int _mp = 0;
	public override int mp {
		get {
			if (_getMp == false)
			{
				_getMp = true;
				_mp = GetLvMp (lv);
			}
			
			return _mp;
		}
	}

	bool _getAtk = false;
	int _atk = 0;
	public override int atk {
		get {
			if (_getAtk == false)
			{
				_getAtk = true;
				_atk = GetLvAtk (lv);
			}
			return _atk;
		}
	}

	bool _getDef = false;
	int _def = 0;

	public override int def {
		get {
			if (_getDef == false)
			{
				_getDef = true;
				_def = GetLvDef (lv);
			}
			
			return _def;
		}
	}

	bool _getSpd = false;
	int _spd = 0;

	public override int spd {
		get {
			if (_getSpd == false)
			{
				_getSpd = true;
				_spd = GetLvSpd (lv);
			}
			
			return _spd;
		}
	}

	bool _getMat = false;
	int _mat = 0;

	public override int mat {
		get {
			if (_getMat == false)
			{
				_getMat = true;
				_mat = GetLvMat (lv);
			}

			return _mat;
		}
	}

	bool _getMdf = false;
	int _mdf = 0;

	public override int mdf {
		get {
			if (_getMdf == false)
			{
				_getMdf = true;
				_mdf = GetLvMdf (lv);
			}
			
			return _mdf;
		}
	}





	/// <summary>
	/// Unlike ReloadStatus, this reads the properties, so every skill bonus is recomputed right
	/// away. Each bonus reads its base stat, and a base stat whose flag was cleared is rebuilt here
	/// as well.
	/// </summary>
	public void ReloadSkillStatus ()
	{

		_getSkillHp = false;
		_getSkillMp = false;
		_getSkillAtk = false;
		_getSkillDef = false;
		_getSkillSpd = false;
		_getSkillMat = false;
		_getSkillMdf = false;

		int check = 0;

		// These reads run each getter for its side effect; the value kept in check is not used.
		check = skillHp;
		check = skillMp;
		check = skillAtk;
		check = skillDef;
		check = skillMdf;
		check = skillMat;
		check = skillSpd;
	}

	int _skillHp = 0;

	/// <summary>
	/// パッシブスキル　によるステータスアップ
	/// </summary>
	/// <value>The skill hp.</value>
	public virtual int skillHp {
		get {
			
			// The flag field is declared below the property that uses it; C# allows this for class
			// fields.
			if (_getSkillHp == false)
			{
				_getSkillHp = true;
				// The percentage part of the bonus uses the cached base hp, so a stale base value
				// carries into this result.
				_skillHp = GetSkillAddHp ();
			}
			return _skillHp;
		}
	}

	bool _getSkillHp = false;

	int _skillMp = 0;
	public virtual int skillMp {
		get {
			if (_getSkillMp == false)
			{
				_getSkillMp = true;
				_skillMp = GetSkillAddMp ();
			}
			return _skillMp;
		}
	}

	bool _getSkillMp = false;

	int _skillAtk = 0;
	public virtual int skillAtk {
		get {
			if (_getSkillAtk == false)
			{
				_getSkillAtk = true;
				_skillAtk = GetSkillAddAtk ();
			}
			return _skillAtk;
		}
	}

	bool _getSkillAtk = false;

	int _skillDef = 0;
	public virtual int skillDef {
		get {
			if (_getSkillDef == false)
			{
				_getSkillDef = true;
				_skillDef = GetSkillAddDef ();
			}
			return _skillDef;
		}
	}

	bool _getSkillDef = false;

	int _skillSpd = 0;
	public virtual int skillSpd {
		get {
			if (_getSkillSpd == false)
			{
				_getSkillSpd = true;
				_skillSpd = GetSkillAddSpd ();
			}
			return _skillSpd;
		}
	}

	bool _getSkillSpd = false;
	
	int _skillMat = 0;
	public virtual int skillMat {
		get {
			if (_getSkillMat == false)
			{
				_getSkillMat = true;
				_skillMat = GetSkillAddMat ();
			}
			return _skillMat;
		}
	}

	bool _getSkillMat = false;
	
	int _skillMdf = 0;
	public virtual int skillMdf {
		get {
			if (_getSkillMdf == false)
			{
				_getSkillMdf = true;
				_skillMdf = GetSkillAddMdf ();
			}
			return _skillMdf;
		}
	}

	bool _getSkillMdf = false;



	/// <summary>
	/// Recomputes all seven equipment bonuses at once by reading the properties. GetEquip methods
	/// scale from the cached base stats, so reload those first when the level has changed.
	/// </summary>
	public void ReloadEquipStatus ()
	{
		_getEquipHp = false;
		_getEquipMp = false;
		_getEquipAtk = false;
		_getEquipDef = false;
		_getEquipSpd = false;
		_getEquipMat = false;
		_getEquipMdf = false;

		int check = 0;

		check = equipHp;
		check = equipMp;
		check = equipAtk;
		check = equipDef;
		check = equipSpd;
		check = equipMat;
		check = equipMdf;
	}

	int _equipHp = 0;
	public virtual int equipHp {
		get {
			if (_getEquipHp == false)
			{
				_getEquipHp = true;
				// Called with no arguments, so the unit's own five slots are used.
				_equipHp = GetEquipHp ();
			}
			return _equipHp;
		}
	}

	bool _getEquipHp = false;

	int _equipMp = 0;
	public virtual int equipMp {
		get {
			if (_getEquipMp == false)
			{
				_getEquipMp = true;
				_equipMp = GetEquipMp ();
			}

			return _equipMp;
		}
	}

	bool _getEquipMp = false;

	int _equipAtk = 0;
	public virtual int equipAtk {
		get {
			if (_getEquipAtk == false)
			{
				_getEquipAtk = true;
				_equipAtk = GetEquipAtk ();
			}

			return _equipAtk;
		}
	}

	bool _getEquipAtk = false;

	int _equipDef = 0;
	public virtual int equipDef {
		get {
			if (_getEquipDef == false)
			{
				_getEquipDef = true;
				_equipDef = GetEquipDef ();
			}

			return _equipDef;
		}
	}

	bool _getEquipDef = false;
	
	int _equipSpd = 0;
	public virtual int equipSpd {
		get {
			if (_getEquipSpd == false)
			{
				_getEquipSpd = true;
				_equipSpd = GetEquipSpd ();
			}

			return _equipSpd;
		}
	}

	bool _getEquipSpd = false;
	
	int _equipMat = 0;
	public virtual int equipMat {
		get {
			if (_getEquipMat == false)
			{
				_getEquipMat = true;
				_equipMat = GetEquipMat ();

			}

			return _equipMat;
		}
	}

	bool _getEquipMat = false;
	
	int _equipMdf = 0;
	public virtual int equipMdf {
		get {
			if (_getEquipMdf == false)
			{
				_getEquipMdf = true;
				_equipMdf = GetEquipMdf ();

			}

			return _equipMdf;
		}
	}

	bool _getEquipMdf = false;

	/// <summary>
	/// 固定値ステータス
	/// </summary>
	/// <value>The fixed atk.</value>
	public virtual int fixedHp {
		get {
			// HP and MP have no personality term, unlike the other five stats. The four parts come
			// from separate caches, so each can be stale on its own.
			return hp + addHp + skillHp + equipHp;
		}
	}
	
	public virtual int fixedMp {
		get {
			return mp + addMp + skillMp + equipMp;
		}
	}
	
	public virtual int fixedAtk {
		get {
			// Adds the personality term, which is not cached and is recomputed from lv on each
			// read.
			return atk + addAtk + skillAtk + equipAtk + personalAtk;
		}
	}
	
	public virtual int fixedDef {
		get {
			return def + addDef + skillDef + equipDef + personalDef;
		}
	}
	
	public virtual int fixedSpd {
		get {
			return spd + addSpd + skillSpd + equipSpd + personalSpd;
		}
	}
	
	public virtual int fixedMat {
		get {
			return mat + addMat + skillMat + equipMat + personalMat;
		}
	}
	
	public virtual int fixedMdf {
		get {
			return mdf + addMdf + skillMdf + equipMdf + personalMdf;
		}
	}
	
	public virtual int fixedHit {
		get {
			// Hit, avoid and critical come only from the passive skill sum, with no level or
			// equipment part.
			return GetAddEffectValues(GameValue.effectPassiveHit, false);
		}
	}
	
	public virtual int fixedAvoid {
		get {
			return GetAddEffectValues(GameValue.effectPassiveAvoid, false);
		}
	}
	
	public virtual int fixedCritical {
		get {
			return GetAddEffectValues(GameValue.effectPassiveCritical, false);
		}
	}
	
	public virtual int personalAtk {
		get {
			if (masterPersonality == null) {
				return 0;
			}
			// Scales the personality's bonus by level over 99 and floors the result. Example: lv
			// 50 with addAtk 20 gives 50 × 20/99 ≈ 10.10, so the result is 10.
			return Mathf.FloorToInt((lv * (masterPersonality.addAtk / 99f)));
		}
	}
	
	public virtual int personalDef {
		get {
			if (masterPersonality == null) {
				return 0;
			}
			return Mathf.FloorToInt((lv * (masterPersonality.addDef / 99f)));
		}
	}

	public virtual int personalSpd {
		get {
			if (masterPersonality == null) {
				return 0;
			}
			return Mathf.FloorToInt((lv * (masterPersonality.addSpd / 99f)));
		}
	}
	
	public virtual int personalMat {
		get {
			if (masterPersonality == null) {
				return 0;
			}
			return Mathf.FloorToInt((lv * (masterPersonality.addMat / 99f)));
		}
	}
	
	public virtual int personalMdf {
		get {
			if (masterPersonality == null) {
				return 0;
			}
			return Mathf.FloorToInt((lv * (masterPersonality.addMdf / 99f)));
		}
	}
	


	/// <summary>
	/// 戦闘用ステータス
	/// </summary>
	/// <value>The fixed atk.</value>
	public virtual int fixedBattleHp {
		get {
			// The battle getters use the same formulas as the fixed getters; both sets are
			// virtual, so a subclass can make them differ.
			return hp + addHp + skillHp + equipHp;
		}
	}
	
	public virtual int fixedBattleMp {
		get {
			return mp + addMp + skillMp + equipMp;
		}
	}
	
	public virtual int fixedBattleAtk {
		get {
			return atk + addAtk + skillAtk + equipAtk + personalAtk;
		}
	}
	
	public virtual int fixedBattleDef {
		get {
			return def + addDef + skillDef + equipDef + personalDef;
		}
	}
	
	public virtual int fixedBattleSpd {
		get {
			return spd + addSpd + skillSpd + equipSpd + personalSpd;
		}
	}
	
	public virtual int fixedBattleMat {
		get {
			return mat + addMat + skillMat + equipMat + personalMat;
		}
	}
	
	public virtual int fixedBattleMdf {
		get {
			return mdf + addMdf + skillMdf + equipMdf + personalMdf;
		}
	}

	public virtual int fixedBattleHit {
		get {
			return GetAddEffectValues(GameValue.effectPassiveHit, false);
		}
	}
	
	public virtual int fixedBattleAvoid {
		get {
			return GetAddEffectValues(GameValue.effectPassiveAvoid, false);
		}
	}
	
	public virtual int fixedBattleCritical {
		get {
			return GetAddEffectValues(GameValue.effectPassiveCritical, false);
		}
	}
	#endregion
	#region Method

	public int GetLvHp (int nowLv = 0, int add_powerup_count = 0) {

		// CalParam gives the level-curve value. Each support share grows by a tenth of the
		// record's stat per level above 1. Multiplication comes before integer division: a record
		// hp of 25 at level 21 adds 25 × 20 / 10 = 50.
		int result = CalParam (masterUnit.hp, nowLv, add_powerup_count);

		// At nowLv 0, the default, the factor is -1, so each share becomes a small negative
		// number, truncated toward zero.
		int jobHp = masterJobChara.hp * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origHp = originJobChara.hp * (nowLv -1) / 10;                  //初期キャラの固定ステータス

		result += jobHp + origHp;

		return result;
	}
	public int GetLvMp (int nowLv = 0, int add_powerup_count = 0) {
		int result = CalParam (masterUnit.mp, nowLv, add_powerup_count);

		int jobMp = masterJobChara.mp * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origMp = originJobChara.mp * (nowLv -1) / 10;                  //初期キャラの固定ステータス
		
		result += jobMp + origMp;

		return result;
	}
	public int GetLvAtk (int nowLv = 0, int add_powerup_count = 0) {
		int result = CalParam (masterUnit.atk, nowLv, add_powerup_count);

		int jobAtk = masterJobChara.atk * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origAtk = originJobChara.atk * (nowLv -1) / 10;                  //初期キャラの固定ステータス
		
		result += jobAtk + origAtk;

		return result;
	}
	public int GetLvDef (int nowLv = 0, int add_powerup_count = 0) {
		int result = CalParam (masterUnit.def, nowLv, add_powerup_count);

		int jobDef = masterJobChara.def * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origDef = originJobChara.def * (nowLv -1) / 10;                  //初期キャラの固定ステータス
		
		result += jobDef + origDef;

		return result;
	}
	public int GetLvSpd (int nowLv = 0, int add_powerup_count = 0) {
		int result = CalParam (masterUnit.spd, nowLv, add_powerup_count);

		int jobSpd = masterJobChara.spd * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origSpd = originJobChara.spd * (nowLv -1) / 10;                  //初期キャラの固定ステータス
		
		result += jobSpd + origSpd;

		return result;
	}
	public int GetLvMat (int nowLv = 0, int add_powerup_count = 0) {
		int result = CalParam (masterUnit.mat, nowLv, add_powerup_count);

		int jobMat = masterJobChara.mat * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origMat = originJobChara.mat * (nowLv -1) / 10;                  //初期キャラの固定ステータス
		
		result += jobMat + origMat;

		return result;
	}
	public int GetLvMdf (int nowLv = 0, int add_powerup_count = 0) {
		int result = CalParam (masterUnit.mdf, nowLv, add_powerup_count);

		int jobMdf = masterJobChara.mdf * (nowLv -1) / 10;                   //支援キャラの固定ステータス
		int origMdf = originJobChara.mdf * (nowLv -1) / 10;                  //初期キャラの固定ステータス
		
		result += jobMdf + origMdf;

		return result;
	}
	public int addUpperCountMax {
		get {
			return 5;
		}
	}
	
	/// <summary>
	/// Multiplies val by the sum of three rates and floors the result. The first rate always
	/// applies. The normal rate rises with level up to normalLvMax. The extend rate rises with
	/// levels beyond normalLvMax.
	/// </summary>
	public virtual int CalParam (int val, int lv = 0, int add_powerup_count = 0) {
		float firstRate = MasterDefineModel.GetUnitStatusFirstRate ();					// その他の値
		
		float normalRate = 0;
		float extendRate = 0;
		// Rises linearly from 0 at level 1 to the full normal rate at normalLvMax. Example:
		// normalLvMax 50 and lv 26 gives 25/49 ≈ 0.51 of it. This branch needs normalLvMax of at
		// least 2, so the divisor is never 0.
		if (lv > 1 && lv <= normalLvMax) {									// レベルがマックスに到達していない時
			normalRate = ((float)lv - 1) / ((float)normalLvMax - 1f);		// 通常の補正つける
			normalRate = normalRate * MasterDefineModel.GetUnitStatusNormalRate();
		} else if (lv > 1 && lv > normalLvMax) {							// レベルがマックスに到達した場合
			normalRate = MasterDefineModel.GetUnitStatusNormalRate();						// 常に固定値を適用
		}
		
		// 拡張値を求める
		if (lv > normalLvMax && 0 < extendLvMax) {	// レベルが拡張値になっている場合
			extendRate = ((float)lv - (float)normalLvMax) / ((float)extendLvMax);		// 拡張値の補正をつける
			extendRate = extendRate * MasterDefineModel.GetUnitStatusExtendRate();
		} else if (lv > extendLvMax + normalLvMax) {
			extendRate = MasterDefineModel.GetUnitStatusExtendRate();
		}

		// Example: val 100, first rate 0.5, full normal rate 1.0 and lv 26 of 50 gives floor(100 ×
		// 1.0102) = 101.
		return Mathf.FloorToInt(val * (firstRate + normalRate + extendRate));
	}
	
	
	
	/// <summary>
	/// 装備を考慮した体力を返す.
	/// </summary>
	/// <returns>The equip hp.</returns>
	public int GetEquipHp (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		// A null argument means "use the unit's own slot", so a caller cannot leave a slot empty
		// when trying out a set; it gets the current item for that slot.
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;

		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addHp;
			// Each item adds its flat hp plus its percentage of the cached base hp, floored per
			// item. Example: base hp 1000 with addHp 50 and a 10 percent rate adds 50 + 100 = 150.
			result = result + Mathf.FloorToInt(hp * (equip_1.GetAddEffectValues(GameValue.effectPassiveHpRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addHp;
			result = result + Mathf.FloorToInt(hp * (equip_2.GetAddEffectValues(GameValue.effectPassiveHpRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addHp;
			result = result + Mathf.FloorToInt(hp * (equip_3.GetAddEffectValues(GameValue.effectPassiveHpRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addHp;
			result = result + Mathf.FloorToInt(hp * (equip_4.GetAddEffectValues(GameValue.effectPassiveHpRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addHp;
			result = result + Mathf.FloorToInt(hp * (equip_5.GetAddEffectValues(GameValue.effectPassiveHpRate, 0) / 100f));
		}
		return result;
	}

	/// <summary>
	/// 装備を考慮したMpを返す.
	/// </summary>
	/// <returns>The equip mp.</returns>
	public int GetEquipMp (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;
		
		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addMp;
			// Same flat-plus-percentage rule as for hp, scaled from the cached base mp.
			result = result + Mathf.FloorToInt(mp * (equip_1.GetAddEffectValues(GameValue.effectPassiveMpRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addMp;
			result = result + Mathf.FloorToInt(mp * (equip_2.GetAddEffectValues(GameValue.effectPassiveMpRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addMp;
			result = result + Mathf.FloorToInt(mp * (equip_3.GetAddEffectValues(GameValue.effectPassiveMpRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addMp;
			result = result + Mathf.FloorToInt(mp * (equip_4.GetAddEffectValues(GameValue.effectPassiveMpRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addMp;
			result = result + Mathf.FloorToInt(mp * (equip_5.GetAddEffectValues(GameValue.effectPassiveMpRate, 0) / 100f));
		}
		return result;
	}

	/// <summary>
	/// 装備を考慮した攻撃力を返す.
	/// </summary>
	/// <returns>The equip atk.</returns>
	public int GetEquipAtk (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;
		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addAtk;
			// The percentage is taken from base atk only, not from skill or other equipment
			// bonuses, so the items do not compound.
			result = result + Mathf.FloorToInt(atk * (equip_1.GetAddEffectValues(GameValue.effectPassiveAtkRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addAtk;
			result = result + Mathf.FloorToInt(atk * (equip_2.GetAddEffectValues(GameValue.effectPassiveAtkRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addAtk;
			result = result + Mathf.FloorToInt(atk * (equip_3.GetAddEffectValues(GameValue.effectPassiveAtkRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addAtk;
			result = result + Mathf.FloorToInt(atk * (equip_4.GetAddEffectValues(GameValue.effectPassiveAtkRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addAtk;
			result = result + Mathf.FloorToInt(atk * (equip_5.GetAddEffectValues(GameValue.effectPassiveAtkRate, 0) / 100f));
		}
		return result;
	}

	/// <summary>
	/// 装備を考慮した防御力を返す.
	/// </summary>
	/// <returns>The equip def.</returns>
	public int GetEquipDef (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;
		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addDef;
			result = result + Mathf.FloorToInt(def * (equip_1.GetAddEffectValues(GameValue.effectPassiveDefRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addDef;
			result = result + Mathf.FloorToInt(def * (equip_2.GetAddEffectValues(GameValue.effectPassiveDefRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addDef;
			result = result + Mathf.FloorToInt(def * (equip_3.GetAddEffectValues(GameValue.effectPassiveDefRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addDef;
			result = result + Mathf.FloorToInt(def * (equip_4.GetAddEffectValues(GameValue.effectPassiveDefRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addDef;
			result = result + Mathf.FloorToInt(def * (equip_5.GetAddEffectValues(GameValue.effectPassiveDefRate, 0) / 100f));
		}
		return result;
	}

	/// <summary>
	/// 装備を考慮したスピードを返す.
	/// </summary>
	/// <returns>The equip spd.</returns>
	public int GetEquipSpd (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;
		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addSpd;
			result = result + Mathf.FloorToInt(spd * (equip_1.GetAddEffectValues(GameValue.effectPassiveSpdRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addSpd;
			result = result + Mathf.FloorToInt(spd * (equip_2.GetAddEffectValues(GameValue.effectPassiveSpdRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addSpd;
			result = result + Mathf.FloorToInt(spd * (equip_3.GetAddEffectValues(GameValue.effectPassiveSpdRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addSpd;
			result = result + Mathf.FloorToInt(spd * (equip_4.GetAddEffectValues(GameValue.effectPassiveSpdRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addSpd;
			result = result + Mathf.FloorToInt(spd * (equip_5.GetAddEffectValues(GameValue.effectPassiveSpdRate, 0) / 100f));
		}
		return result;
	}
	
	/// <summary>
	/// 装備を考慮した魔法力を返す.
	/// </summary>
	/// <returns>The equip mat.</returns>
	public int GetEquipMat (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;
		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addMat;
			result = result + Mathf.FloorToInt(mat * (equip_1.GetAddEffectValues(GameValue.effectPassiveMatRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addMat;
			result = result + Mathf.FloorToInt(mat * (equip_2.GetAddEffectValues(GameValue.effectPassiveMatRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addMat;
			result = result + Mathf.FloorToInt(mat * (equip_3.GetAddEffectValues(GameValue.effectPassiveMatRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addMat;
			result = result + Mathf.FloorToInt(mat * (equip_4.GetAddEffectValues(GameValue.effectPassiveMatRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addMat;
			result = result + Mathf.FloorToInt(mat * (equip_5.GetAddEffectValues(GameValue.effectPassiveMatRate, 0) / 100f));
		}
		return result;
	}


	/// <summary>
	/// 装備を考慮した魔法防御力を返す.
	/// </summary>
	/// <returns>The equip mdf.</returns>
	public int GetEquipMdf (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		if (equip_1 == null) equip_1 = this.equip_1;
		if (equip_2 == null) equip_2 = this.equip_2;
		if (equip_3 == null) equip_3 = this.equip_3;
		if (equip_4 == null) equip_4 = this.equip_4;
		if (equip_5 == null) equip_5 = this.equip_5;
		int result = 0;
		if (equip_1 != null) {
			result = result + equip_1.addMdf;
			result = result + Mathf.FloorToInt(mdf * (equip_1.GetAddEffectValues(GameValue.effectPassiveMdfRate, 0) / 100f));
		}
		if (equip_2 != null) {
			result = result + equip_2.addMdf;
			result = result + Mathf.FloorToInt(mdf * (equip_2.GetAddEffectValues(GameValue.effectPassiveMdfRate, 0) / 100f));
		}
		if (equip_3 != null) {
			result = result + equip_3.addMdf;
			result = result + Mathf.FloorToInt(mdf * (equip_3.GetAddEffectValues(GameValue.effectPassiveMdfRate, 0) / 100f));
		}
		if (equip_4 != null) {
			result = result + equip_4.addMdf;
			result = result + Mathf.FloorToInt(mdf * (equip_4.GetAddEffectValues(GameValue.effectPassiveMdfRate, 0) / 100f));
		}
		if (equip_5 != null) {
			result = result + equip_5.addMdf;
			result = result + Mathf.FloorToInt(mdf * (equip_5.GetAddEffectValues(GameValue.effectPassiveMdfRate, 0) / 100f));
		}
		return result;
	}

	/// <summary>
	/// 装備を考慮した全てのステータスを足した値を返す.
	/// </summary>
	/// <returns>The equip all.</returns>
	public int GetEquipAll (MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null) {
		// Adds the seven equipment bonuses into one number for the given set, with the same
		// null-means-own-slot rule for each argument.
		int result = GetEquipHp (equip_1, equip_2, equip_3, equip_4, equip_5);
		result = result + GetEquipMp (equip_1, equip_2, equip_3, equip_4, equip_5);
		result = result + GetEquipAtk (equip_1, equip_2, equip_3, equip_4, equip_5);
		result = result + GetEquipDef (equip_1, equip_2, equip_3, equip_4, equip_5);
		result = result + GetEquipSpd (equip_1, equip_2, equip_3, equip_4, equip_5);
		result = result + GetEquipMat (equip_1, equip_2, equip_3, equip_4, equip_5);
		result = result + GetEquipMdf (equip_1, equip_2, equip_3, equip_4, equip_5);
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮したステータスを返す.
	/// </summary>
	/// <returns>The skill hp.</returns>
	public int GetSkillAddHp () {
		// The flat passive bonus plus a floored percentage of the cached base hp. Example: flat
		// 30, rate 5 and hp 800 gives 30 + 40 = 70.
		int result = GetAddEffectValues(GameValue.effectPassiveHp, false);
		result += Mathf.FloorToInt(hp * (GetAddEffectValues(GameValue.effectPassiveHpRate, false) / 100f));
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮したハンターマジックを返す.
	/// </summary>
	/// <returns>The skill mp.</returns>
	public int GetSkillAddMp () {
		int result = GetAddEffectValues(GameValue.effectPassiveMp, false);
		// The other six skill bonuses follow the same flat-plus-percentage pattern, each scaled
		// from its own base stat.
		result += Mathf.FloorToInt(mp * (GetAddEffectValues(GameValue.effectPassiveMpRate, false)/ 100f));
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮した攻撃力を返す.
	/// </summary>
	/// <returns>The skill atk.</returns>
	public int GetSkillAddAtk () {
		int result = GetAddEffectValues(GameValue.effectPassiveAtk, false);
		result += Mathf.FloorToInt(atk * (GetAddEffectValues(GameValue.effectPassiveAtkRate, false)/ 100f));
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮した防御力を返す.
	/// </summary>
	/// <returns>The skill def.</returns>
	public int GetSkillAddDef () {
		int result = GetAddEffectValues(GameValue.effectPassiveDef, false);
		result += Mathf.FloorToInt(def * (GetAddEffectValues(GameValue.effectPassiveDefRate, false)/ 100f));
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮したスピードを返す.
	/// </summary>
	/// <returns>The skill spd.</returns>
	public int GetSkillAddSpd () {
		int result = GetAddEffectValues(GameValue.effectPassiveSpd, false);
		result += Mathf.FloorToInt(spd * (GetAddEffectValues(GameValue.effectPassiveSpdRate, false)/ 100f));
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮した魔力を返す.
	/// </summary>
	/// <returns>The skill mat.</returns>
	public int GetSkillAddMat () {
		int result = GetAddEffectValues(GameValue.effectPassiveMat, false);
		result += Mathf.FloorToInt(mat * (GetAddEffectValues(GameValue.effectPassiveMatRate, false)/ 100f));
		return result;
	}

	/// <summary>
	/// 全てのスキルを考慮した魔法防御力を返す.
	/// </summary>
	/// <returns>The skill mdf.</returns>
	public int GetSkillAddMdf () {
		int result = GetAddEffectValues(GameValue.effectPassiveMdf, false);
		result += Mathf.FloorToInt(mdf * (GetAddEffectValues(GameValue.effectPassiveMdfRate, false)/ 100f));
		return result;
	}

	/// <summary>
	/// パッシブスキルの加算効果を返す.
	/// </summary>
	/// <returns>The add effect values.</returns>
	public virtual int GetAddEffectValues (int effect, bool enableLeader = false) {
		int result = 0;

		// Sums the effect over passiveSkills, which holds at most the single passive skill;
		// enableLeader is not read in this class.
		List<MasterSkillModel> skills = passiveSkills;
		foreach (MasterSkillModel skill in skills) {
			result += skill.GetAddEffectValues(effect, 0);
		}
		
		return result;
	}
	
	
	public virtual bool isMaxLv {
		get {
			// Compares against the current cap, which includes only the power-ups earned so far;
			// isMaxFinalLv compares against the cap with every power-up.
			return lv >= maxLv;
		}
	}
	
	public virtual bool isMaxNormalLv {
		get {
			return lv >= normalLvMax;
		}
	}			

	public virtual bool isMaxFinalLv {
		get {
			return lv >= normalLvMax + extendLvMax;
		}
	}
	
	/// <summary>
	/// 通常の最大レベル
	/// </summary>
	/// <returns>The normal L vmax max.</returns>
	public virtual int normalLvMax {
		get {
			// Depends on rare, which comes from the base job, so changing the current job does not
			// move this cap.
			return MasterDefineModel.GetUserUnitLevelMaxRare(rare);
		}
	}

	/// <summary>
	/// パワーアップで増える拡張値
	/// </summary>
	/// <value>The extend lv.</value>
	public virtual int extendLv {
		get {
			// Example: 3 power-ups at 5 levels each give 15, capped at extendLvMax.
			int result = powerUpCount * MasterDefineModel.GetPowerUpCountAddLevel();
			if (result > extendLvMax) result = extendLvMax;
			return result;
		}
	}

	/// <summary>
	/// 拡張値の最大値
	/// </summary>
	/// <returns>The extend L vmax.</returns>
	public virtual int extendLvMax {
		get {
			// Absolute cap on extra levels: the most power-ups allowed times the levels each one
			// adds.
			return MasterDefineModel.GetPowerUpCountMax() * MasterDefineModel.GetPowerUpCountAddLevel();
		}
	}

	
	public virtual int lv {
		get {
			return jsonObject.GetInt("lv");
		}
	}
	
	public virtual int maxLv {
		get {
			// Moves up as power-ups are earned; maxFixMax is the fixed ceiling with every power-up
			// applied.
			return normalLvMax + extendLv;
		}
	}

	public virtual int maxFixMax {
		get {
			return normalLvMax + extendLvMax;
		}
	}

	public virtual int exp {
		get {
			return jsonObject.GetInt("exp");
		}
	}
	
	public virtual int nextExp {
		get {
			// Returns 0 when no level row exists for lv + 1 at this rare. Otherwise it is a plain
			// subtraction, for example needExp 1200 with exp 1000 gives 200.
			if (nextLevel == null) return 0;
			return nextLevel.needExp - exp;
		}
	}
	
	public virtual int rare {
		get {
			// Taken from the base job, not the current one; normalLvMax, nextLevel, the rank
			// sprite and the gold costs all use this value.
			return baseMasterJob.rare;
		}
	}
	
	public virtual int favorite {
		get {
			return jsonObject.GetInt("favorite");
		}
		set {
			jsonObject.SetInt("favorite", value);
		}
	}
	
	public virtual int favoriteEquip {
		get {
			return jsonObject.GetInt("favorite_equip");
		}
		set {
			jsonObject.SetInt("favorite_equip", value);
		}
	}
	
	/// <summary>
	/// 装備情報の固定登録フラグ
	/// </summary>
	/// <value><c>true</c> if this instance is favorite equip; otherwise, <c>false</c>.</value>
	public bool isFavoriteEquip {
		get {
			// Any positive stored value counts as set.
			return favoriteEquip > 0;
		}
	}
	
	public virtual int element {
		get {
			// Taken from the master unit's own job, not the current or base user job; it selects
			// the job skills, sprites and background color.
			return masterUnit.masterJob.element;
		}
	}
	
	public virtual int nowUserJobId {
		get {
			return jsonObject.GetInt("now_user_job_id");
		}
	}
	
	public virtual int baseUserJobId {
		get {
			return jsonObject.GetInt("base_user_job_id");
		}
	}
	
	public virtual int masterPersonalityId {
		get {
			return jsonObject.GetInt("master_personality_id");
		}
	}
	
	public virtual UserJobModel nowUserJob {
		get {
			// Looked up again on each read. mainJob and mainJobLv read through this value, and the
			// jobSkills cache calls mainJobLv on every access.
			return UserJobModel.Find(x => x.id == nowUserJobId);
		}
	}
	
	public virtual UserJobModel baseUserJob {
		get {
			return UserJobModel.Find(x => x.id == baseUserJobId);
		}
	}
	
	public virtual MasterJobModel nowMasterJob {
		get {
			return nowUserJob.masterJob;
		}
	}
	
	public virtual MasterJobModel baseMasterJob {
		get {
			return baseUserJob.masterJob;
		}
	}
	
	public virtual MasterJobModel mainJob {
		get {
			// The main job is the current job and the sub job is the base job. validJobSkills
			// compares their ids to decide whether the sub job adds skills.
			return nowMasterJob;
		}
	}
	
	public virtual MasterJobModel subJob {
		get {
			return baseMasterJob;
		}
	}
	
	public virtual int mainJobLv {
		get {
			return nowUserJob.level;
		}
	}
	
	public virtual int subJobLv {
		get {
			return baseUserJob.level;
		}
	}
	
	public virtual MasterLevelUnitModel nextLevel {
		get {
			// A row must match both the next level and the unit's rare.
			return MasterLevelUnitModel.Find(x => x.level == lv + 1 && x.rare == rare);
		}
	}
	
	public virtual MasterPersonalityModel masterPersonality {
		get {
			return MasterPersonalityModel.Find(x => x.id == masterPersonalityId);
		}
	}
	
	public virtual int imageId {
		get {
			// The image id depends on the base job and the element, and the frame and full sprite
			// names add their prefixes to it.
			return baseMasterJob.GetImageJob(element);
		}
	}
	
	public virtual string frameSptiteName {
		get {
			return "frame_" + imageId;
		}
	}
	
	public virtual string fullSptiteName {
		get {
			return "full_" + imageId;
		}
	}
	
	/// <summary>
	/// 装備できるアイテムカテゴリリスト
	/// </summary>
	/// <returns>The valid equip item.</returns>
	public virtual List<int> GetValidEquipItem () {
		// Returns the current job's list object itself, so any change a caller makes to it is made
		// to that list.
		return mainJob.masterJobEquip.types;
	}

	/// <summary>
	/// ランクスプライト名
	/// </summary>
	public string rankSpriteName()
	{
		//★6-SS、★5-S、★4-A、★3-B、★2-C、★1-D
		if (rare == 6)
		{
			return "rank_ss";
		}
		else if (rare == 5)
		{
			return "rank_s";
		}
		else if (rare == 4)
		{
			return "rank_a";
		}
		else if (rare == 3)
		{
			return "rank_b";
		}
		else if (rare == 2)
		{
			return "rank_c";
		}
		else if (rare == 1)
		{
			return "rank_d";
		}
		// Any rare outside 1 to 6 gets an empty name.
		return string.Empty;
	}

	public string elementSpriteName()
	{
		// D2 pads the element to two digits, so element 3 gives "unit_zokusei_03".
		return "unit_zokusei_" + element.ToString("D2");
	}

	public string elementDollSpriteName()
	{
		return "unit_list_bg_" + element.ToString("D2");
	}
	public Color bgAttributeColor()
	{
		// Element 1 and any value outside 2 to 6 keep the gray default; each case parses an
		// eight-digit hex color that includes alpha.
		Color bgCol = Color.gray;
		switch (element) 
		{
			case 2:	ColorUtility.TryParseHtmlString("#E256235A", out bgCol);
				break;
			case 3:	ColorUtility.TryParseHtmlString("#239BE25A", out bgCol);
				break;
			case 4:	ColorUtility.TryParseHtmlString("#23E22C5A", out bgCol);
				break;
			case 5:	ColorUtility.TryParseHtmlString("#E2CD235A", out bgCol);
				break;
			case 6:	ColorUtility.TryParseHtmlString("#B023E25A", out bgCol);
				break;
		}
		return bgCol;
	}


	public UIAtlas uiAtlasFull
	{
		get
		{
			// The full atlas, like the frame atlas below, follows the base job. Returns null when no
			// atlas object exists or it has no UIAtlas component.
			GameObject obj = baseMasterJob.GetAtlasForFull(element);
			if (obj != null)
			{
				return obj.GetComponent<UIAtlas>();
			}
			return null;
		}
	}

	public UIAtlas uiAtlasFrame
	{
		get
		{
			// Returns null both when no atlas object exists and when the object has no UIAtlas
			// component.
			GameObject obj = baseMasterJob.GetAtlasForFrame(element);
			if (obj != null)
			{
				return obj.GetComponent<UIAtlas>();
			}
			return null;
		}
	}


	
	/// <summary>
	/// パッシブスキルの取得
	/// </summary>
	public MasterSkillModel passiveSkill{
		get {
			// The null check makes a missing master unit give no passive skill, which leaves every
			// skill stat bonus at 0.
			MasterUnitModel unitModel = masterUnit;
			return unitModel == null ? null : masterUnit.passiveSkill;
		}
	}

	/// <summary>
	/// リーダースキルの取得
	/// </summary>
	public MasterSkillModel leaderSkill{
		get {
			MasterUnitModel unitModel = masterUnit;
			return unitModel == null ? null : masterUnit.leaderSkill;
		}
	}

	/// <summary>
	/// 魔法強化に必要なゴールド取得
	/// </summary>
	/// <value>The skill extend consume gold.</value>
	public int skillExtendConsumeGold{
		get {
			// Both gold costs depend only on rare.
			return MasterDefineModel.GetSkillExtendConsumeGold(rare);
		}
	}
	
	/// <summary>
	/// 進化に必要なゴールド取得
	/// </summary>
	/// <value>The evolution unit consume gold.</value>
	public int evolutionUnitConsumeGold{
		get {
			return MasterDefineModel.GetEvolutionUnitGold(rare);
		}
	}

	/// <summary>
	/// 進化させたキャラクターを返す
	/// </summary>
	/// <value>The evolution unit.</value>
	public MasterUnitModel evolutionUnit {
		get{
			// Finds the first evolution row for this unit's master unit id; null when there is no
			// row.
			MasterUnitEvolutionModel evolutionModel = MasterUnitEvolutionModel.Find (x => x.masterUnitId == this.masterUnitId);
			if (evolutionModel != null) {
				return evolutionModel.evolutionUnit;
			}
			return null;
		}
	}

	/// <summary>
	/// 進化スキルを返す
	/// </summary>
	/// <value>The evolution unit job skills.</value>
	public List<MasterSkillModel> evolutionJobSkills {
		get {
			List<MasterSkillModel> result = new List<MasterSkillModel>();
			MasterUnitModel unitModel = evolutionUnit;
			if (unitModel != null) {
				MasterJobModel jobModel = unitModel.masterJob;
				if (jobModel != null) {
					// The evolved unit's job learn list is copied into a new list; the result is
					// empty when there is no evolution or the evolved unit has no job.
					result.AddRange(jobModel.learnSkill);
				}
			}
			return result;
		}
	}

	public virtual bool isEnableLeaderSkill {
		get {
			// Always true in this class; subclasses can override it.
			return true;
		}
	}
	


	#endregion

}
