/*
 * A read-only view of one game unit that callers use without knowing the concrete model behind it.
 * It covers the unit's name, level and experience, jobs, skills, five equipment slots, sprite and
 * atlas lookups, and each stat split into base, skill, equipment, fixed and level-up parts. Every
 * property has only a getter, so nothing can be changed through this interface. The Get methods
 * take a level, a power-up count or an equipment set as arguments, and GetAddEffectValues and
 * GetValidEquipItem return effect values and allowed equipment.
 */
using UnityEngine;
using System.Collections.Generic;

public interface InterfaceModel
{
	/// <summary>
	/// ユニット名
	/// </summary>
	string name 	{ get; }

	// とりあえず持っておく
	int powerUpCount { get; }

	// 保持宝石
	int crystal { get; }
	// 能力補正ユニット
	MasterUnitModel crystalUnit { get; }
	// 能力補正職業
	MasterJobModel crystalJob { get; }

	// 現在の職業で取得できるスキル一覧
	List<MasterSkillModel> validSkills { get; }
	// 現在の職業で取得できるスキル一覧
	List<MasterSkillModel> validDupSkills { get; }
	/// <summary>
	/// These are List getters with no setter: the getter stops a caller from replacing the list
	/// through this interface, but not from changing its contents.
	/// </summary>
	List<MasterSkillModel> addSkills { get; }
	List<MasterSkillModel> passiveSkills { get; }

	// 装備
	MasterItemModel equip_1 { get; }
	/// <summary>
	/// equip_1 to equip_5 are the five slots one by one, while GetEquip(int category) looks one up
	/// by a category number.
	/// </summary>
	MasterItemModel equip_2 { get; }
	MasterItemModel equip_3 { get; }
	MasterItemModel equip_4 { get; }
	MasterItemModel equip_5 { get; }

	// 基礎
	// 基礎能力
	int hp	{ get; }
	/// <summary>
	/// Each stat group from here on lists the same seven stats in the same order: hp, mp, atk, def,
	/// spd, mat, mdf.
	/// </summary>
	int mp	{ get; }
	int atk	{ get; }
	int def	{ get; }
	int spd	{ get; }
	int mat	{ get; }
	int mdf	{ get; }
	// スキル補正
	int skillHp		{ get; }
	int skillMp		{ get; }
	int skillAtk	{ get; }
	int skillDef	{ get; }
	int skillSpd	{ get; }
	int skillMat	{ get; }
	int skillMdf	{ get; }
	// 装備補正
	int equipHp 	{ get; }
	int equipMp 	{ get; }
	int equipAtk 	{ get; }
	int equipDef 	{ get; }
	int equipSpd	{ get; }
	int equipMat 	{ get; }
	int equipMdf 	{ get; }
	/// <summary>
	/// The fixed group has three stats that the other groups lack: fixedHit, fixedAvoid and
	/// fixedCritical.
	/// </summary>
	int fixedHp 	{ get; }
	int fixedMp 	{ get; }
	int fixedAtk 	{ get; }
	int fixedDef 	{ get; }
	int fixedSpd 	{ get; }
	int fixedMat 	{ get; }
	int fixedMdf 	{ get; }
	int fixedHit 	{ get; }
	int fixedAvoid 	{ get; }
	int fixedCritical 	{ get; }
	// 各種計算結果
	bool isMaxLv			{ get; }
	int normalLvMax			{ get; }
	int extendLv			{ get; }
	int extendLvMax			{ get; }
	int lv					{ get; }
	int	maxLv				{ get; }
	int	exp					{ get; }
	int nextExp				{ get; }
	int rare				{ get; }
	int favorite			{ get; }
	int favoriteEquip		{ get; }
	int element				{ get; }
	/// <summary>
	/// Jobs come both as int IDs and as models: nowUserJobId and baseUserJobId pair with nowUserJob
	/// and baseUserJob.
	/// </summary>
	int nowUserJobId		{ get; }
	int baseUserJobId		{ get; }
	int masterPersonalityId { get; }
	UserJobModel nowUserJob		{ get; }
	UserJobModel baseUserJob	{ get; }
	MasterJobModel nowMasterJob { get; }
	MasterJobModel baseMasterJob{ get; }
	MasterJobModel mainJob		{ get; }
	MasterJobModel subJob		{ get; }
	int mainJobLv				{ get; }
	int subJobLv				{ get; }
	/// <summary>
	/// 次のレベルの情報
	/// lvがmaxLvの場合はnull
	/// </summary>
	MasterLevelUnitModel nextLevel	{ get; }
	/// <summary>
	/// 性格情報
	/// </summary>
	MasterPersonalityModel masterPersonality { get; }
	/// <summary>
	/// 画像ID
	/// </summary>
	int imageId { get; }
	/// <summary>
	/// スプライト名を取得
	/// </summary>
	string frameSptiteName{ get; }
	/// <summary>
	/// The property names keep the spelling Sptite, so callers must use them as written.
	/// </summary>
	string fullSptiteName{ get; }
	UIAtlas uiAtlasFull{ get; }
	UIAtlas uiAtlasFrame{ get; }
	/// <summary>
	/// マスタ上のユニット情報照会
	/// </summary>
	MasterUnitModel masterUnit { get; }

	// ランクアップ・レベルアップで上昇するパラメータ
	int addHp 		{ get; }
	int addMp 		{ get; }
	int addAtk 		{ get; }
	int addDef 		{ get; }
	int addSpd 		{ get; }
	int addMat 		{ get; }
	int addMdf 		{ get; }
	int totalAdd 	{ get; }

	// 固有リーダースキルが有効か
	bool isEnableLeaderSkill { get; }

	/// <summary>
	/// 指定装備品のセットを取得
	/// </summary>
	MasterItemModel GetEquip(int category);

	/// <summary>
	/// Both parameters default to 0, so a call with no arguments passes level 0 and power-up count
	/// 0.
	/// </summary>
	int GetLvHp(int nowLv = 0,int add_powerup_count = 0);
	int GetLvMp(int nowLv = 0,int add_powerup_count = 0);
	int GetLvAtk(int nowLv = 0,int add_powerup_count = 0);
	int GetLvDef(int nowLv = 0,int add_powerup_count = 0);
	int GetLvSpd(int nowLv = 0,int add_powerup_count = 0);
	int GetLvMat(int nowLv = 0,int add_powerup_count = 0);
	int GetLvMdf(int nowLv = 0,int add_powerup_count = 0);

	int CalParam(int val, int lv = 0, int add_powerup_count = 0);
	/// <summary>
	/// All five equipment parameters are optional and default to null, so GetEquipHp() passes null
	/// for every slot.
	/// </summary>
	int GetEquipHp(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetEquipMp(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetEquipAtk(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetEquipDef(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetEquipSpd(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetEquipMat(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetEquipMdf(MasterItemModel equip_1 = null, MasterItemModel equip_2 = null, MasterItemModel equip_3 = null, MasterItemModel equip_4 = null, MasterItemModel equip_5 = null);
	int GetSkillAddHp();
	int GetSkillAddMp();
	int GetSkillAddAtk();
	int GetSkillAddDef();
	int GetSkillAddSpd();
	int GetSkillAddMat();
	int GetSkillAddMdf();

	/// <summary>
	/// 効果値を取得
	/// </summary>
	int GetAddEffectValues(int effect, bool enableLeader = false);
	/// <summary>
	/// 装備できる装備品
	/// </summary>
	List<int> GetValidEquipItem();

	MasterSkillModel passiveSkill { get; }
	MasterSkillModel leaderSkill  { get; }
	/// <summary>
	/// rankSpriteName is a method, not a property like the sprite names above, so it is called with
	/// parentheses.
	/// </summary>
	string rankSpriteName ();
}
