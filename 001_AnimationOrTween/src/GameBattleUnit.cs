/*
 * Holds one combatant's battle state (stats, current HP/MP, status effects, queued commands and
 * skills) in int- and string-keyed dictionaries behind named properties, so the whole unit can be
 * written out by GenerateJsonString and rebuilt by the string constructor. The three model
 * constructors copy stats with leader-skill bonuses and take the next sequential id from
 * BaseGameBattle.units. By default they then call Init, which fills HP, sets starting MP and
 * registers the unit in that shared list. During a turn, ExecuteAI or SetCommand fills commands
 * and the Execute* methods apply damage, healing and revival. Derived properties combine base
 * stats with passive totals and active effects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameBattleUnit
{
	/// <summary>
	/// Scene-side counterpart of this unit; the gameObject property reads through it, so it must be
	/// assigned before that property is used.
	/// </summary>
	public BattleUnitAction reference;

    public int unitBeforeLv = 0;//unitLv only 
    public int jobBeforeLv = 0;//jobLv only 
	public int unitBeforeExp = 0;
	public int jobBeforeExp = 0;

    public int unitPlayLv = 0;//unitLv only 
    public int unitPlayExp = 0;
    public int jobPlayLv  = 0;//jobLv only 
    public int jobPlayExp = 0;

	public bool isGuard = false;
	public bool isCharge = false;
	public bool isReleaseSleep = false;

	/// <summary>
	/// Lookup caches for the five equip slots; each equip_N setter clears its cache and the
	/// matching itemEquipN getter refills it from MasterItemModel on the next read.
	/// </summary>
	private MasterItemModel _itemEquip1 = null;
	private MasterItemModel _itemEquip2 = null;
	private MasterItemModel _itemEquip3 = null;
	private MasterItemModel _itemEquip4 = null;
	private MasterItemModel _itemEquip5 = null;

    /// <summary>
    /// Master skill records resolved from the ids in skills, built once on first access to
    /// allSkills; battleSkills_, battleGameSkills_ and passibeSkills_ are derived from it lazily
    /// and kept after that.
    /// </summary>
    private List<MasterSkillModel> _allSkills;

    private List<MasterSkillModel> battleSkills_;
	private List<GameSkillModel> battleGameSkills_;
	private List<MasterSkillModel> passibeSkills_;

	/// <summary>
	/// Like the lists above, these are looked up once on first use and then reused.
	/// </summary>
	private MasterUnitModel _masterUnit;
	private MasterSkillModel _leaderSkill;
	private MasterSkillModel _friendleaderSkill;

	/// <summary>
	/// Backing store for every int and string property, which map to fixed slot numbers (ints 1, 10
	/// to 45 and 80; strings 10 to 12). GetInt reports an unset slot as -1 and GetStr as an empty
	/// string. These two dictionaries, plus effects and skills, are exactly what GenerateJsonString
	/// writes out.
	/// </summary>
	private Dictionary<int, int> dataInt = new Dictionary<int, int>();
	private Dictionary<int, string> dataStr = new Dictionary<int, string>();

	/// <summary>
	/// Each active status effect is a dictionary built by AddEffect: slot 1 status id, 2 effect
	/// kind, 3 turns, 4 value, 5 type, 9 extend, 10 shown flag. Lookups match on slots 2 and 5.
	/// </summary>
	private List<Dictionary<int, int>> effects = new List<Dictionary<int, int>>();
	/// <summary>
	/// Skill ids in the order they are copied from the source model: the valid dup skills first,
	/// then the passive skills.
	/// </summary>
	private List<int> skills = new List<int>();

	public HashSet<GameBattleUnit> spDropUnit = new HashSet<GameBattleUnit>();
	/// <summary>
	/// Holds at most one entry, because SetReserveCommand replaces the list each time; slots are 1
	/// button, 2 command id, 3 target type, 4 revive flag.
	/// </summary>
	public List<Dictionary<int, int>> reserveCommands = new List<Dictionary<int, int>>();
	/// <summary>
	/// Commands queued for the current turn; slots are 1 action (see ActionCommandType), 2 target
	/// id, 3 skill id or user item id. ExecuteAI does nothing while this list is non-empty.
	/// </summary>
	public List<Dictionary<int, int>> commands = new List<Dictionary<int, int>>();
	/// <summary>
	/// Per-effect cache of passive totals, filled by GetPassiveValue.
	/// </summary>
	public Dictionary<int, int> passiveValues = new Dictionary<int, int>();

	/// <summary>
	/// Recent battle skill ids, oldest first, capped at three entries by SetSkillHistories.
	/// </summary>
	private List<int> skillHistories = new List<int>();

    /// <summary>
    /// Builds a unit of type 1 from a user unit. The leader skill is registered with GameBattle and
    /// its ids are copied into this unit before any stat is set, because each GetLeaderSkillAdd*
    /// call reads leaderSkillId and friendleaderSkillId.
    /// </summary>
    public GameBattleUnit(UserUnitModel unit, int member, bool isInit = true)
    {
		GameBattle.SetLeaderSkill(member, unit.leaderSkill, false);
		SetLeaderSkillId(false);

		// Ids are sequential on the shared units list. With isInit false the unit is not added to
		// that list, so another unit built before this one is added would receive the same id.
		id = BaseGameBattle.units.Count + 1;
        unitLv = unit.lv;
        element = unit.element;
        // Each stat is the fixed battle value plus a leader bonus computed from the raw stat, as
        // worked through in GetLeaderSkillAddHp.
        hp = unit.fixedBattleHp + GetLeaderSkillAddHp(unit.hp);
		mp = unit.fixedBattleMp + GetLeaderSkillAddMp(unit.mp);
        atk = unit.fixedBattleAtk + GetLeaderSkillAddAtk(unit.atk);
        def = unit.fixedBattleDef + GetLeaderSkillAddDef(unit.def);
        spd = unit.fixedBattleSpd + GetLeaderSkillAddSpd(unit.spd);
        mat = unit.fixedBattleMat + GetLeaderSkillAddMat(unit.mat);
        mdf = unit.fixedBattleMdf + GetLeaderSkillAddMdf(unit.mdf);
        hit = unit.fixedBattleHit + GetLeaderSkillAddHit();
        avoid = unit.fixedBattleAvoid + GetLeaderSkillAddAvoid();
        critical = unit.fixedBattleCritical + GetLeaderSkillAddCritical();
        // Weapon type comes from the first equip slot only; -1 means no weapon and makes
        // attackAnimationId fall back to the master unit's animation.
        attackWeaponType = (unit.equip_1 == null) ? -1 : unit.equip_1.type;
        unitType = 1;
        unitImageId = unit.baseMasterJob.GetImageJob(element);
        unitRoutine = 0;
        partyMember = member;
        unitFriend = false;
        masterId = unit.id;
        jobNowLv = unit.mainJobLv;
        jobId = unit.baseMasterJob.id;
		masterUnitId = unit.masterUnitId;

		fullKeyName = unit.baseMasterJob.GetFullKey(element);
		frameKeyName = unit.baseMasterJob.GetFrameKey(element);
		displayName = unit.masterUnit.name;

		// Empty equip slots are stored as -1, which the itemEquipN getters treat as no item.
		equip_1 = (unit.equip_1 == null) ? -1 : unit.equip_1.id;
		equip_2 = (unit.equip_2 == null) ? -1 : unit.equip_2.id;
		equip_3 = (unit.equip_3 == null) ? -1 : unit.equip_3.id;
		equip_4 = (unit.equip_4 == null) ? -1 : unit.equip_4.id;
		equip_5 = (unit.equip_5 == null) ? -1 : unit.equip_5.id;

		foreach(var a in unit.validDupSkills)
		{
			skills.Add(a.id);
		}
		foreach(var a in unit.passiveSkills)
		{
			skills.Add(a.id);
		}

		if (!isInit)
        {
            return;
        }
        Init();
    }
    /// <summary>
    /// Builds an ally (type 2) or, with isEnemy, an enemy (type 3) from another player's unit. The
    /// unitRoutine of -1 is what sends such enemies to arena tactics in ExecuteAI.
    /// </summary>
    public GameBattleUnit(GameUnitModel unit, int member, bool isInit = true, bool isEnemy = false, bool isArena = false)
    {
		GameBattle.SetLeaderSkill(member, unit.leaderSkill, isEnemy);
		SetLeaderSkillId(isEnemy);

		id = BaseGameBattle.units.Count + 1;
        unitLv = unit.lv;
        element = unit.element;
        
        hp = unit.fixedBattleHp + GetLeaderSkillAddHp(unit.hp);
		mp = unit.fixedBattleMp + GetLeaderSkillAddMp(unit.mp);
        atk = unit.fixedBattleAtk + GetLeaderSkillAddAtk(unit.atk);
        def = unit.fixedBattleDef + GetLeaderSkillAddDef(unit.def);
        spd = unit.fixedBattleSpd + GetLeaderSkillAddSpd(unit.spd);
        mat = unit.fixedBattleMat + GetLeaderSkillAddMat(unit.mat);
        mdf = unit.fixedBattleMdf + GetLeaderSkillAddMdf(unit.mdf);

        hit = unit.fixedBattleHit + GetLeaderSkillAddHit();
        avoid = unit.fixedBattleAvoid + GetLeaderSkillAddAvoid();
        critical = unit.fixedBattleCritical + GetLeaderSkillAddCritical();
        attackWeaponType = (unit.equip_1 == null) ? -1 : unit.equip_1.type;
        unitType =  (!isEnemy) ? 2 : 3;
        unitImageId = unit.baseMasterJob.GetImageJob(element);
        unitRoutine = -1;
        partyMember = member;
        unitFriend = UserFriendModel.CheckFriend(unit.userId);
        masterId = unit.id;
        jobNowLv = unit.mainJobLv;
        jobId = unit.baseMasterJob.id;
		userId = unit.userId;
        deadTurn = 0;
		masterUnitId = unit.masterUnitId;

		fullKeyName = unit.baseMasterJob.GetFullKey(unit.element);
		frameKeyName = unit.baseMasterJob.GetFrameKey(unit.element);
		displayName = unit.masterUnit.name;

		equip_1 = (unit.equip_1 == null) ? -1 : unit.equip_1.id;
		equip_2 = (unit.equip_2 == null) ? -1 : unit.equip_2.id;
		equip_3 = (unit.equip_3 == null) ? -1 : unit.equip_3.id;
		equip_4 = (unit.equip_4 == null) ? -1 : unit.equip_4.id;
		equip_5 = (unit.equip_5 == null) ? -1 : unit.equip_5.id;

		foreach(var a in unit.validDupSkills)
		{
			skills.Add(a.id);
		}
		foreach(var a in unit.passiveSkills)
		{
			skills.Add(a.id);
		}

		// Arena enemies are scaled by the rank rate. hp, atk and mat use the full rate, while def,
		// spd and mdf use it capped at 1. With rate 1.2, hp 1000 becomes 1200 but def 500 stays
		// 500; with rate 0.8 both shrink, to 800 and 400.
		bool isEnemyArena = false;
		if (isEnemy)
		{
            if (isArena)
            {
                float rankRate = MasterArenaBattleRankModel.GetUnitStatusRate(-1);
                hp = (int)(hp * rankRate);
                atk = (int)(atk * rankRate);
                mat = (int)(mat * rankRate);
                if (rankRate >= 1f) { rankRate = 1f; }
                def = (int)(def * rankRate);
                spd = (int)(spd * rankRate);
                mdf = (int)(mdf * rankRate);
                isEnemyArena = true;
            }
        }

		if (!isInit)
        {
            return;
        }
        Init(isEnemyArena);
    }

    /// <summary>
    /// Builds a quest enemy (type 3). No leader skill id is set here, so leaderSkillId reads as -1
    /// and GetLeaderSkill returns null. Every GetLeaderSkillAdd* term below is then zero, which
    /// leaves the fixed battle values unchanged.
    /// </summary>
    public GameBattleUnit(MasterEnemyModel unit, int member, int groupCount, bool isInit = true)
    {
		id = BaseGameBattle.units.Count + 1;
        unitLv = unit.lv;
        element = unit.element;
        hp = unit.fixedBattleHp + GetLeaderSkillAddHp(unit.hp);
		mp = unit.fixedBattleMp + GetLeaderSkillAddMp(unit.mp);
		atk = unit.fixedBattleAtk + GetLeaderSkillAddAtk(unit.atk);
        def = unit.fixedBattleDef + GetLeaderSkillAddDef(unit.def);
        spd = unit.fixedBattleSpd + GetLeaderSkillAddSpd(unit.spd);
        mat = unit.fixedBattleMat + GetLeaderSkillAddMat(unit.mat);
        mdf = unit.fixedBattleMdf + GetLeaderSkillAddMdf(unit.mdf);
        hit = unit.fixedBattleHit + GetLeaderSkillAddHit();
        avoid = unit.fixedBattleAvoid + GetLeaderSkillAddAvoid();
        critical = unit.fixedBattleCritical + GetLeaderSkillAddCritical();
        attackWeaponType = -1;
        unitType = 3;
        unitImageId = unit.baseMasterJob.GetImageJob(element);
        // The enemy's own id is kept as its routine, unlike the -1 that enemies built from
        // GameUnitModel receive.
        unitRoutine = unit.id;
        partyMember = member;
        unitFriend = false;
        masterId = unit.id;
        jobId = unit.baseMasterJob.id;
        // Drops are drawn per party slot from GameBattleDrops; a missing item or unit is stored as
        // -1.
        dropGold = GameBattleDrops.GetDropMoney(member);
        dropItem = GameBattleDrops.GetDropItem(member) == null ? -1 : GameBattleDrops.GetDropItem(member).id;
        dropUnit = GameBattleDrops.GetDropUnit(member) == null ? -1 : GameBattleDrops.GetDropUnit(member).id;
		masterUnitId = unit.masterUnitId;

        deadTurn = 0;

		fullKeyName = unit.baseMasterJob.GetFullKey(element);
		frameKeyName = unit.baseMasterJob.GetFrameKey(element);
		// The group suffix from GameWord, chosen by groupCount, is appended to the master name.
		displayName = unit.masterUnit.name + GameWord.GetGroupName(groupCount);

		equip_1 = (unit.equip_1 == null) ? -1 : unit.equip_1.id;
		equip_2 = (unit.equip_2 == null) ? -1 : unit.equip_2.id;
		equip_3 = (unit.equip_3 == null) ? -1 : unit.equip_3.id;
		equip_4 = (unit.equip_4 == null) ? -1 : unit.equip_4.id;
		equip_5 = (unit.equip_5 == null) ? -1 : unit.equip_5.id;

		foreach(var a in unit.validDupSkills)
		{
			skills.Add(a.id);
		}
		foreach(var a in unit.passiveSkills)
		{
			skills.Add(a.id);
		}

		if (!isInit)
        {
            return;
        }
		Init();
    }

	/// <summary>
	/// Rebuilds a unit from the text produced by GenerateJsonString. Key 1 holds int slots, 2
	/// string slots, 3 effect dictionaries and 4 skill ids. JSON object keys are strings, so every
	/// key and number is parsed back with int.Parse, which throws on non-integer text. Init is not
	/// run: nowHp, nowMp and the rest come from the saved slots, and the unit is added to
	/// BaseGameBattle.units directly.
	/// </summary>
	public GameBattleUnit(string jsonString)
	{
		// The decoded object is copied into a new dictionary; a result that is not a JSON object
		// makes the copy constructor throw.
		Dictionary<string, object> j = new Dictionary<string, object>(JsonObject.JsonDecode(jsonString) as Dictionary<string, object>);

		Dictionary<string, object> j1 = j["1"] as Dictionary<string, object>;
		Dictionary<string, object> j2 = j["2"] as Dictionary<string, object>;
		List<object> j3 = j["3"] as List<object>;
		List<object> j4 = j["4"] as List<object>;

		// All four stores are replaced, so nothing from the field initializers survives the load.
		dataInt = new Dictionary<int, int>();
		dataStr = new Dictionary<int, string>();
		effects = new List<Dictionary<int, int>>();
		skills = new List<int>();

		foreach (KeyValuePair<string, object> d1 in j1) 
		{
			int key = int.Parse(d1.Key.ToString());
			int val = int.Parse(d1.Value.ToString());
			dataInt.Add(key, val);
		}

		foreach (KeyValuePair<string, object> d2 in j2) 
		{
			int key = int.Parse(d2.Key.ToString());
			string val = d2.Value.ToString();
			dataStr.Add(key, val);
		}

		foreach(object d3 in j3)
		{
			Dictionary<string, object> dic = d3 as Dictionary<string, object>;
			Dictionary<int, int> dic2 = new Dictionary<int, int>();
			foreach (KeyValuePair<string, object> d1 in dic) 
			{
				int key = int.Parse(d1.Key.ToString());
				int val = int.Parse(d1.Value.ToString());
				dic2.Add(key, val);
			}
			effects.Add(dic2);
		}

		foreach(object d4 in j4)
		{
			skills.Add(int.Parse(d4.ToString()));
		}

		BaseGameBattle.units.Add(this);
	}

    public GameObject gameObject
    {
        get { return this.reference.gameObject; }
    }
	/// <summary>
	/// Each property below wraps one numbered slot of dataInt or dataStr; changing a slot number
	/// means saved JSON written with the old number no longer maps onto the property.
	/// </summary>
	public string displayName
	{
		get
		{
			// String slot 10 is separate from int slot 10 (unitLv), because the two stores are
			// different dictionaries.
			return GetStr(10);
		}
		set
		{
			SetStr(10, value);
		}
	}
	public string fullKeyName
	{
		get
		{
			return GetStr(11);
		}
		set
		{
			SetStr(11, value);
		}
	}
	public string frameKeyName
	{
		get
		{
			return GetStr(12);
		}
		set
		{
			SetStr(12, value);
		}
	}
	/// <summary>
	/// Slot 1 holds the id assigned from the unit list count.
	/// </summary>
	public int id
    {
        get
        {
			return GetInt(1);
        }
        set
        {
			SetInt(1, value);
        }
    }
    public int unitLv
    {
        get
        {
			return GetInt(10);
        }
        set
        {
			SetInt(10, value);
        }
    }
    public int hp
    {
		get
		{
			return GetInt(11);
		}
		set
		{
			SetInt(11, value);
		}
    }
    public int mp
    {
		get
		{
			return 500;
		}
		set
		{
			SetInt(12, value);
		}
    }
    public int atk
    {
		get
		{
			return GetInt(13);
		}
		set
		{
			SetInt(13, value);
		}
    }
    public int def
    {
		get
		{
			return GetInt(14);
		}
		set
		{
			SetInt(14, value);
		}
    }
    public int spd
    {
		get
		{
			return GetInt(15);
		}
		set
		{
			SetInt(15, value);
		}
    }
    public int mat
    {
		get
		{
			return GetInt(16);
		}
		set
		{
			SetInt(16, value);
		}
    }
    public int mdf
    {
		get
		{
			return GetInt(17);
		}
		set
		{
			SetInt(17, value);
		}
	}
	public int attackWeaponType
	{
		get
		{
			return GetInt(18);
		}
		set
		{
			SetInt(18, value);
		}
	}

	public int unitType
	{
		get
		{
			return GetInt(19);
		}
		set
		{
			SetInt(19, value);
		}
	}
	public int unitImageId
	{
		get
		{
			return GetInt(20);
		}
		set
		{
			SetInt(20, value);
		}
	}
	public int unitRoutine
	{
		get
		{
			return GetInt(21);
		}
		set
		{
			SetInt(21, value);
		}
	}
	public int partyMember
	{
		get
		{
			return GetInt(22);
		}
		set
		{
			SetInt(22, value);
		}
	}
	public int element
	{
		get
		{
			return GetInt(23);
		}
		set
		{
			SetInt(23, value);
		}
	}
	/// <summary>
	/// Current HP and MP live in slots 24 and 25. Init and Update set them, and the Execute*
	/// methods clamp them.
	/// </summary>
	public int nowHp
	{
		get
		{
			return GetInt(24);
		}
		set
		{
			SetInt(24, value);
		}
	}
	public int nowMp
	{
		get
		{
			return GetInt(25);
		}
		set
		{
			SetInt(25, value);
		}
	}
	public int hit
	{
		get
		{
			return GetInt(26);
		}
		set
		{
			SetInt(26, value);
		}
	}
	public int avoid
	{
		get
		{
			return GetInt(27);
		}
		set
		{
			SetInt(27, value);
		}
	}
	public int critical
	{
		get
		{
			return GetInt(28);
		}
		set
		{
			SetInt(28, value);
		}
	}
	public int masterId
	{
		get
		{
			return GetInt(29);
		}
		set
		{
			SetInt(29, value);
		}
	}
	public int jobNowLv
	{
		get
		{
			return GetInt(30);
		}
		set
		{
			SetInt(30, value);
		}
	}
	public int jobId
	{
		get
		{
			return GetInt(31);
		}
		set
		{
			SetInt(31, value);
		}
	}
    /// <summary>
    /// 再登場を使用した回数
    /// </summary>
	public int reviveCount
	{
		get
		{
			return GetInt(32);
		}
		set
		{
			SetInt(32, value);
		}
	}

    /// <summary>
    /// 敵ドロップ品
    /// </summary>
    public int dropItem
    {
        get
        {
			return GetInt(33);
        }
        set
        {
			SetInt(33, value);
        }
    }

	public int dropUnit
	{
		get
		{
			return GetInt(34);
		}
		set
		{
			SetInt(34, value);
		}
	}

	public int dropGold
	{
		get
		{
			return GetInt(35);
		}
		set
		{
			SetInt(35, value);
		}
	}

	/// <summary>
	/// Setting an equip id also drops the cached item, so itemEquip1 looks up the new id; the other
	/// four slots work the same way.
	/// </summary>
	public int equip_1
	{
		get
		{
			return GetInt(36);
		}
		set
		{
			SetInt(36, value);
			_itemEquip1 = null;
		}
	}
	public int equip_2
	{
		get
		{
			return GetInt(37);
		}
		set
		{
			SetInt(37, value);
			_itemEquip2 = null;
		}
	}
	public int equip_3
	{
		get
		{
			return GetInt(38);
		}
		set
		{
			SetInt(38, value);
			_itemEquip3 = null;
		}
	}
	public int equip_4
	{
		get
		{
			return GetInt(39);
		}
		set
		{
			SetInt(39, value);
			_itemEquip4 = null;
		}
	}
	public int equip_5
	{
		get
		{
			return GetInt(40);
		}
		set
		{
			SetInt(40, value);
			_itemEquip5 = null;
		}
	}

	public int userId
	{
		get
		{
			return GetInt(41);
		}
		set
		{
			SetInt(41, value);
		}
	}

	/// <summary>
	/// 戦闘不能になったターン
	/// </summary>
	public int deadTurn
	{
		get
		{
			return GetInt(42);
		}
		set
		{
			SetInt(42, value);
		}
	}

	public int masterUnitId
	{
		get
		{
			return GetInt(43);
		}
		set
		{
			SetInt(43, value);
		}
	}

	public int leaderSkillId
	{
		get
		{
			return GetInt(44);
		}
		set
		{
			SetInt(44, value);
		}
	}

	public int friendleaderSkillId
	{
		get
		{
			return GetInt(45);
		}
		set
		{
			SetInt(45, value);
		}
	}

	/// <summary>
	/// Stored as 1 or 0 in slot 80; an unset slot reads -1 and so counts as not a friend.
	/// </summary>
	public bool unitFriend
    {
		get
		{
			return GetInt(80) > 0;
		}
		set
		{
			SetInt(80, value ? 1 : 0);
		}
    }

	public void SetInt(int key, int value)
	{
		dataInt[key] = value;
	}

	/// <summary>
	/// Returns -1 rather than 0 for an unset slot, so -1 doubles as "none" for ids such as the
	/// equips and leader skills.
	/// </summary>
	public int GetInt(int key)
	{
		int val = 0;
		if (dataInt.TryGetValue(key, out val))
		{
			return val;
		}
		return -1;
	}

	public void SetStr(int key, string value)
	{
		dataStr[key] = value;
	}

	/// <summary>
	/// Unset string slots read as empty, so isBoss is false for a unit that has no key name.
	/// </summary>
	public string GetStr(int key)
	{
		string val = string.Empty;
		if (dataStr.TryGetValue(key, out val))
		{
			return val;
		}
		return string.Empty;
	}

	/// <summary>
	/// A unit counts as dead once nowHp drops below 1; ExecuteDamageHp clamps nowHp at 0.
	/// </summary>
	public bool isDead
    {
		get
		{
			return nowHp < 1;
		}
    }

	public bool isAlive
	{
		get
		{
			return !isDead;
		}
	}

	public bool isSleep
    {
        get
        {
			return CheckEffect(3, GameValue.effectSleep);
        }
    }

	/// <summary>
	/// Sleep and the not-action state, both looked up as type 3 effects, block acting even for a
	/// living unit.
	/// </summary>
	public bool isAction
	{
		get
		{
			if(CheckEffect(3, GameValue.effectSleep))
			{
				return false;
			}

			if (CheckEffect(3, GameValue.effectNotAction))
			{
				return false;
			}

			return isAlive;
		}
	}

	public bool isPosibbleRevive
	{
		get
		{
			return isDead;
		}
	}

	public bool isPosibbleAttack
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// True when the unit has at least one battle skill; reading this builds the skill caches.
	/// </summary>
	public bool isPosibbleSkill
	{
		get
		{
			return battleSkills.Count > 0;
		}
	}

	/// <summary>
	/// Items are blocked when the passive no-item effect is present as a type 3 effect.
	/// </summary>
	public bool isPosibbleItem
	{
		get
		{
			if(CheckEffect(3, GameValue.effectPassiveDefNonItm))
			{
				return false;
			}
			return true;
		}
	}

	public bool isPosibbleGuard
	{
		get
		{
			return true;
		}
	}

	public bool isPosibbleOverLimit
	{
		get
		{
			return false;
		}
	}

    /// <summary>
    /// Type 1 is a user unit, 2 another player's ally and 3 any enemy; only the constructors and
    /// the Update methods set it.
    /// </summary>
    public bool isPlayer
    {
        get
        {
            return this.unitType == 1 || this.unitType == 2;
        }
    }
    public bool isEnemy
    {
        get
        {
            return this.unitType == 3;
        }
    }
    /// <summary>
    /// Percent of max HP lost, rounded down: hp 1000 with nowHp 250 gives floor(100 - 25) = 75.
    /// </summary>
    public int damageRate
    {
        get
        {
            return Mathf.FloorToInt(100 - (float)nowHp / (float)hp * 100);
        }
    }
	/// <summary>
	/// Attack multipliers start at 1, then add the passive total as a percent and any type 1 buff
	/// as a percent. Passive 20 with buff 10 gives 1 + 0.20 + 0.10 = 1.30. attack4Rate reuses
	/// attack1Rate, and types 5 to 7 have no buff term.
	/// </summary>
	public float attack1Rate
	{
		get
		{
			return 1f + GetPassiveValue(GameValue.effectPassiveAtkType1) / 100f + (float)GetEffectValueForRate(1, GameValue.effectBuffBattleAttack);
		}
	}

	public float attack2Rate
	{
		get
		{
			return 1f + GetPassiveValue(GameValue.effectPassiveAtkType2) / 100f + (float)GetEffectValueForRate(1, GameValue.effectBuffBattleMAttack);
		}
	}

	public float attack3Rate
	{
		get
		{
			return 1f + GetPassiveValue(GameValue.effectPassiveAtkType3) / 100f + (float)GetEffectValueForRate(1, GameValue.effectBuffBattleBreathA);
		}
	}

	public float attack4Rate
	{
		get
		{
			return attack1Rate;
		}
	}

	public float attack5Rate
	{
		get
		{
			return 1f + GetPassiveValue(GameValue.effectPassiveAtkType5) / 100f;
		}
	}

	public float attack6Rate
	{
		get
		{
			return 1f + GetPassiveValue(GameValue.effectPassiveAtkType6) / 100f;
		}
	}

	public float attack7Rate
	{
		get
		{
			return 1f + GetPassiveValue(GameValue.effectPassiveAtkType7) / 100f;
		}
	}

	/// <summary>
	/// Defence rates are additive bonuses that start at 0, not multipliers; defence4Rate reuses
	/// defence1Rate and types 5 to 7 return 0.
	/// </summary>
	public float defence1Rate
	{
		get
		{
			return 0f + GetPassiveValue(GameValue.effectPassiveDefType1) / 100f + (float)GetEffectValueForRate(1, GameValue.effectBuffBattleDefence);
		}
	}

	public float defence2Rate
	{
		get
		{
			return 0f + GetPassiveValue(GameValue.effectPassiveDefType2) / 100f + (float)GetEffectValueForRate(1, GameValue.effectBuffBattleMDefence);
		}
	}

	public float defence3Rate
	{
		get
		{
			return 0f + GetPassiveValue(GameValue.effectPassiveDefType3) / 100f + (float)GetEffectValueForRate(1, GameValue.effectBuffBattleBreathG);
		}
	}

	public float defence4Rate
	{
		get
		{
			return defence1Rate;
		}
	}

	public float defence5Rate
	{
		get
		{
			return 0f;
		}
	}

	public float defence6Rate
	{
		get
		{
			return 0f;
		}
	}

	public float defence7Rate
	{
		get
		{
			return 0f;
		}
	}

	/// <summary>
	/// このユニットにアイテムを使用することができるか
	/// </summary>
	public bool CheckUseItem(GameItemModel item)
	{
		// HP回復アイテム
		if ((item.masterItem.battleEffect.type == 7) && (item.masterItem.value > 0) && (this.hp > this.nowHp) && !this.isDead)
		{
			// Checks stop at the first match, so an item that passes the HP test returns true
			// whatever the other conditions are.
			return true;
		}
		// MP回復アイテム
		if ((item.masterItem.battleEffect.type == 7) && (item.masterItem.value2 > 0) && (this.mp > this.nowMp) && !this.isDead)
		{
			return true;
		}
		// HP回復アイテム
		if ((item.masterItem.battleEffect.type == 8) && (this.hp > this.nowHp))
		{
			// Type 8 only needs missing HP; unlike type 7 it has no dead check.
			return true;
		}
		// 復活
		if (item.masterItem.isRevive && this.isDead)
		{
			return true;
		}
		// 追加効果（主に状態異常を治す）
		foreach(var addEffect in item.masterItem.battleEffect.addEffect)
		{
			// Any extra effect of the item that matches a type 3 effect on this unit makes the
			// item usable.
			if(CheckEffect(3, addEffect.effect))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Battle stats scale the base stat by 1 plus the matching type 1 buff as a fraction and round
	/// down: atk 200 gives 250 with buff 25 and 100 with buff -50.
	/// </summary>
	public int battleAtk
	{
		get
		{
			return Mathf.FloorToInt(atk * (1f + GetEffectValueForRate(1, GameValue.effectBuffAttack)));
		}
	}

	public int battleDef
	{
		get
		{
			return Mathf.FloorToInt(def * (1f + GetEffectValueForRate(1, GameValue.effectBuffDefence)));
		}
	}

	public int battleSpd
	{
		get
		{
			return Mathf.FloorToInt(spd * (1f + GetEffectValueForRate(1, GameValue.effectBuffBattleSpd)));
		}
	}

	public int battleMat
	{
		get
		{
			return Mathf.FloorToInt(mat * (1f + GetEffectValueForRate(1, GameValue.effectBuffMAttack)));
		}
	}

	public int battleMdf
	{
		get
		{
			return Mathf.FloorToInt(mdf * (1f + GetEffectValueForRate(1, GameValue.effectBuffMDefence)));
		}
	}

    /// <summary>
    /// Hit starts at 100. The hit stat, mist effects of types 3 and 4, and the hit buff are added
    /// as flat values, not percents.
    /// </summary>
    public int battleHit
    {
        get
        {
            return 100 + battleHitAdd;
        }
    }

    public int battleHitAdd
    {
        get
        {
            return hit + GetEffectValue(3, GameValue.effectMist) + GetEffectValue(4, GameValue.effectMist) + GetEffectValue(1, GameValue.effectBuffBattleHit);
        }
    }

	/// <summary>
	/// Avoid has no base value; it is the stat plus the flat avoid buff.
	/// </summary>
	public int battleAvoid
	{
		get
		{
            return 0 + avoid + GetEffectValue(1, GameValue.effectBuffBattleAvoid);
        }
    }

    /// <summary>
    /// Critical starts at 5 and adds the stat and the flat critical buff.
    /// </summary>
    public int battleCritical
    {
        get
        {
            return 5 + battleCriticalAdd;
        }
    }

	public int battleCriticalAdd
    {
        get
        {
			return critical + GetEffectValue(1, GameValue.effectBuffBattleCritical);
        }
    }

	/// <summary>
	/// 武器タイプをアニメーションIDに変換して返す
	/// </summary>
	/// <returns>The animation identifier.</returns>
	public int attackAnimationId
	{
		get
		{
			switch (attackWeaponType)
			{
				// With no weapon, the master unit's animation is used, or 4 when the master unit
				// is not found.
				case -1:
					return masterUnit == null ? 4 : masterUnit.attackAnimationId;
				case 4:
				case 5:
				case 12:
					return 1;
				case 14:
					return 2;
				case 15:
				case 16:
					return 4;
				case 8:
					return 5;
				case 10:
					return 6;
				case 6:
				case 9:
					return 7;
				case 11:
					return 8;
				case 7:
					return 9;
				case 13:
					return 10;
				// Any weapon type not listed maps to animation 4.
				default:
					return 4;
				}
		}
	}

    public MasterItemModel itemEquip1
    {
		get
		{
			// An empty slot (-1) skips the lookup and returns null; a failed lookup leaves the
			// cache null, so it repeats on the next read.
			if (_itemEquip1 == null && equip_1 >= 0)
			{
				_itemEquip1 = MasterItemModel.Find(x => x.id == equip_1);
			}
			return _itemEquip1;
        }
    }
	public MasterItemModel itemEquip2
	{
		get
		{
			if (_itemEquip2 == null && equip_2 >= 0)
			{
				_itemEquip2 = MasterItemModel.Find(x => x.id == equip_2);
			}
			return _itemEquip2;
		}
	}
	public MasterItemModel itemEquip3
	{
		get
		{
			if (_itemEquip3 == null && equip_3 >= 0)
			{
				_itemEquip3 = MasterItemModel.Find(x => x.id == equip_3);
			}
			return _itemEquip3;
		}
	}
	public MasterItemModel itemEquip4
	{
		get
		{
			if (_itemEquip4 == null && equip_4 >= 0)
			{
				_itemEquip4 = MasterItemModel.Find(x => x.id == equip_4);
			}
			return _itemEquip4;
		}
	}
	public MasterItemModel itemEquip5
	{
		get
		{
			if (_itemEquip5 == null && equip_5 >= 0)
			{
				_itemEquip5 = MasterItemModel.Find(x => x.id == equip_5);
			}
			return _itemEquip5;
		}
	}
    public List<MasterSkillModel> allSkills
    {
        get
        {
			// Built once from the ids in skills. Replacing skills later, as Update does, does not
			// rebuild this list.
			if(_allSkills == null)
			{
				_allSkills = new List<MasterSkillModel>();
				foreach(var skill in skills)
				{
					var s = MasterSkillModel.Find(x => x.id == skill);
					if(_allSkills != null)
					{
						_allSkills.Add(s);
					}
				}
			}

			return _allSkills;
        }
    }
	public List<MasterSkillModel> battleSkills
	{
		get
		{
			if (battleSkills_ == null)
			{
                // Filtered once from allSkills and then kept.
                battleSkills_ = allSkills.FindAll(x => x.isBattle == true);

			}
			return battleSkills_;
		}
	}
    public List<GameSkillModel> battleGameSkills
    {
        get
        {
            // Each battle skill gets its own GameSkillModel bound to this unit; they are created
            // once and reused on later reads.
            if (battleGameSkills_ == null)
            {
				battleGameSkills_ = new List<GameSkillModel>();

				foreach (MasterSkillModel e in battleSkills)
				{
					GameSkillModel skill = new GameSkillModel(e.id, this);
					battleGameSkills_.Add(skill);
                }
            }
            return battleGameSkills_;
        }
    }

    /// <summary>
    /// Passive skills filtered once from allSkills; GetPassiveValue sums their effects.
    /// </summary>
    public List<MasterSkillModel> passibeSkills
    {
        get
        {
			if(passibeSkills_ == null)
			{
                passibeSkills_ = allSkills.FindAll(x => x.isPassive == true);
			}
			return passibeSkills_;
        }
    }

    public List<MasterSkillModel> battleDisplaySkills
    {
        get
        {
			// Drops repeats while keeping first-seen order, so a skill held twice is shown once.
			List<MasterSkillModel> ret = new List<MasterSkillModel>();
			foreach (var e in battleSkills)
			{
				if (!ret.Contains(e))
				{
					ret.Add(e);
				}
			}
			return ret;
		}
    }

	/// <summary>
	/// Counts queued item commands (action 3) that use this user item id.
	/// </summary>
	public int GetCountForItem(int userItemId)
	{
		return commands.FindAll(x => x[1] == 3 && x[3] == userItemId).Count;
	}

	/// <summary>
	/// 次ターンに行うコマンドの予約登記
	/// </summary>
	public void SetReserveCommand(int selectButton, int selectCommandId, int targetType, bool isRevive)
	{
		// Replacing the list keeps at most one reservation per unit.
		reserveCommands = new List<Dictionary<int, int>>();
		Dictionary<int, int> command = new Dictionary<int, int>();
		command[1] = selectButton;//1=attack,2=skill,3=item
		command[2] = selectCommandId;//スキルのマスターid orアイテムのuser id
		command[3] = targetType;//ターゲットマスターid
		command[4] = (isRevive) ? 1 : 0;
		reserveCommands.Add(command);
	}

	/// <summary>
	/// 所持している予約コマンドが実行可能か
	/// </summary>
	public bool IsEnableExecuteReserveCommand()
	{
		// A reservation can run only if it exists, its skill is usable now, and target drawing
		// still returns a non-null first target.
		bool result = (reserveCommands.Count > 0);
		if (result)
		{
			Dictionary<int, int> rc = reserveCommands[0];
			// Arguments go in as button, target type and command id, which is slot order 1, 3, 2.
			GameCommandModel command = new GameCommandModel(this, rc[1], rc[3], rc[2]);
			if (command != null) { result = command.gameSkill.IsEnableUsedSkill(); }//どちらもSPが足りている必要がある
			if (result)
			{
                // 完全退却担当
                List<GameBattleUnit> temp_unit_list = command.DrawTargets(this);
                if (temp_unit_list.Count <= 0)
                {
                    result = false; //必ずリストに入って返却されるので、残エネミーがいないなら予約実行不可！
                }
                else if (temp_unit_list[0] == null)
                {
                    result = false; //エネミー全滅後に行う予約実行を阻止
                }
            }
		}

		return result;
	}

	public bool IsSameExecuteReserveCommand(int selectCommandId)
	{
		bool result = false;
		if (reserveCommands.Count > 0)
		{
			Dictionary<int, int> rc = reserveCommands[0];
			// Only the command id in slot 2 is compared, not the button.
			if (rc[2] == selectCommandId)
			{
				result = true;
			}
		}

		return result;
	}

	public void ResetReserveCommands()
	{
		reserveCommands = new List<Dictionary<int, int>>();
	}

    public int GetPassiveValue(int effect)
    {
		// Totals are cached per effect id. Once an effect has been summed, later calls return the
		// stored value, and nothing in this class clears passiveValues.
		int val = 0;
		if (passiveValues.TryGetValue(effect, out val))
		{
			return val;
		}
        // Passive skills and equips are summed with element 0, while the leader and friend leader
        // skills receive this unit's element.
        foreach (MasterSkillModel skill in passibeSkills)
        {
            val = val + skill.GetAddEffectValues(effect, 0);
        }
		MasterSkillModel leader = GetLeaderSkill();
        if (leader != null) { val = val + leader.GetAddEffectValues(effect, element); }
		MasterSkillModel friendLeaderSkill = GetFriendLeaderSkill();
		if (friendLeaderSkill != null) { val = val + friendLeaderSkill.GetAddEffectValues(effect, element); }
		val = (itemEquip1 == null) ? val + 0 : val + itemEquip1.GetAddEffectValues(effect, 0);
		val = (itemEquip2 == null) ? val + 0 : val + itemEquip2.GetAddEffectValues(effect, 0);
		val = (itemEquip3 == null) ? val + 0 : val + itemEquip3.GetAddEffectValues(effect, 0);
		val = (itemEquip4 == null) ? val + 0 : val + itemEquip4.GetAddEffectValues(effect, 0);
		val = (itemEquip5 == null) ? val + 0 : val + itemEquip5.GetAddEffectValues(effect, 0);
		// Add cannot collide here, because the TryGetValue above returns early for an effect that
		// is already stored.
		passiveValues.Add(effect, val);

		return val;
    }

	/// <summary>
	/// Ignores the effect id: leader skills apply to players only.
	/// </summary>
	public bool CheckEnebleLeaderSkill(int effect)
	{
		if (isPlayer)
		{
			return true;
		}
		return false;
	}


    /// <summary>
    /// 状態効果取得
    /// </summary>
    /// <returns>The effect.</returns>
    /// <param name="_type">毒=3</param>
    /// <param name="_effect">効果具体=19</param>
    public Dictionary<int, int> GetEffect(int _type, int _effect)
    {
		// Returns the first effect that matches both kind and type, or null; GetEffectValue sums
		// all matches instead.
		return effects.Find(x => x[2] == _effect && x[5] == _type);
    }

	public List<Dictionary<int, int>> GetEffects()
	{
		return effects;
	}

	public List<Dictionary<int, int>> GetEffectsShow()
	{
		// An empty effect list gives null rather than an empty list, so callers must check for
		// null.
		if (effects.Count == 0)
		{
			return null;
		}
		return effects.FindAll(x =>
		{
			int e;
			if (!x.TryGetValue(1, out e)) { return false; }
			// Only entries whose status id has an icon-bearing master record are shown; an entry
			// without slot 1 is skipped.
			return null != MasterEffectStatusModel.Find(y => y.id == e && y.isIcon);
		});
	}

	public List<Dictionary<int, int>> GetEffectsForTurnOnEffect()
	{
		// Effects that still have turns left in slot 3.
		return GetEffects().FindAll(x => x[3] > 0);
	}

	public MasterEffectStatusModel GetEffectForMasterEffectStatus(int _type, int _effect)
	{
        var effect = effects.Find(x => x[2] == _effect && x[5] == _type);
		if (effect == null)
		{
			return null;
		}
		return MasterEffectStatusModel.Find(x => x.id == effect[1]);
	}

	/// <summary>
	/// Stacked effects add up: two matching entries with values 10 and 15 give 25, which
	/// GetEffectValueForRate turns into 0.25.
	/// </summary>
	public int GetEffectValue(int _type, int _effect)
	{
		int value = 0;
		var list = effects.FindAll(x => x[2] == _effect && x[5] == _type);
		foreach (var effect in list)
		{
			value = value + effect[4];
		}
		return value;
	}

	public float GetEffectValueForRate(int type, int effect)
	{
		return (float)GetEffectValue(type, effect) / 100f;
	}

	/// <summary>
	/// 全ての状態異常を削除
	/// </summary>
	public void RemoveAllEffect()
    {
		// A new list is assigned, so a list obtained earlier from GetEffects keeps the old
		// entries.
		effects = new List<Dictionary<int, int>>();
    }

    public void RemoveEffect(Dictionary<int, int> effect)
    {
		// Removal is by reference, so the dictionary must be one taken from this unit's effects.
		GetEffects().Remove(effect);
    }

    public bool CheckEffect(int _type, int _effect)
    {
		var temp = effects.FindAll(x => x[2] == _effect && x[5] == _type);
		return temp  != null && temp.Count > 0;
    }

    /// <summary>
    /// Raises one display event per effect whose shown flag is 0, then marks every effect as shown.
    /// Without an event list the flags are still set, so those effects are not announced by later
    /// calls.
    /// </summary>
    public void SetShowEffect(List<GameBattleEvent> eventList = null)
    {
        foreach (Dictionary<int, int> dic in effects)
        {
            if (dic[10] == 0 && eventList != null)
            {
				var mstEffect = MasterEffectStatusModel.Find(x => x.id == dic[1]);
				if(mstEffect != null)
				{
					eventList.Add(GameBattleEvent.EventPlayStEffect(this, mstEffect.displayName));
				}
            }
            dic[10] = 1;
        }
    }
    
    public void AddEffect(MasterEffectStatusModel masterEffectStatus, int extend = 0, bool show = true)
    {
        // The show flag is stored as 1 for true. SetShowEffect announces only entries stored with
        // 0, so passing true means no event is raised there.
        AddEffect(masterEffectStatus.id, masterEffectStatus.effect, masterEffectStatus.turn, masterEffectStatus.value, masterEffectStatus.type,  extend, (show) ? 1 : 0);
    }

    /// <summary>
    /// 状態異常を付与する
    /// </summary>
    public void AddEffect(int id, int effect, int turn, int value, int type, int extend, int show)
    {
        // Every slot that the lookups and SetShowEffect index directly (1 to 5 and 10) is set
        // here; an effect dictionary without them would make those indexers throw.
        Dictionary<int, int> hash = new Dictionary<int, int>();
        hash[1] = id;
        hash[2] = effect;
        hash[3] = turn;
        hash[4] = value;
        hash[5] = type;
        hash[9] = extend;
        hash[10] = show;
        effects.Add(hash);
    }

    /// <summary>
    /// HP 固定値設定
    /// </summary>
    public void SetHp(int value)
    {
        // Writes nowHp directly, with no clamp and no damage reporting.
        this.nowHp = value;
    }

    /// <summary>
    /// HP減らす
    /// </summary>
    public void ExecuteDamageHp(int value)
    {
        // Dead units ignore damage and healing; only ExecuteRevive brings them back.
        if (this.isDead)
        {
            return;
        }

        // A negative value heals, and the result is clamped to 0..hp. With hp 1000 and nowHp 100,
        // value 300 gives 0 and the unit is dead; value -2000 on nowHp 900 gives 1000.
        this.nowHp -= value;
        if (this.nowHp < 0)
        {
            this.nowHp = 0;
        }
        if (this.nowHp > this.hp)
        {
            this.nowHp = this.hp;
        }

        // The value passed in is reported, not the amount actually removed after clamping; enemy
        // damage is also saved to the server in co-op battles.
        if (this.isEnemy)
        {
			BaseGameBattle.SetDamage(value);
			if (BaseGameBattle.isCoopBattle)
			{
				BaseGameBattle.SetServerSaveForDamage(this.id, true, value);
			}
		}
		else
		{
			BaseGameBattle.SetDamageForEnemy(value);
		}
	}

	/// <summary>
	/// MPを減らす
	/// </summary>
	public void ExecuteDamageMp(int value)
	{
		// Also used for recovery with a negative value, as ExecuteAutoMpRecover does; the result
		// is clamped to 0..mp.
		if (this.isDead)
		{
			return;
		}
		this.nowMp -= value;
		if (this.nowMp < 0)
		{
			this.nowMp = 0;
		}
		if (this.nowMp > this.mp)
		{
			this.nowMp = this.mp;
		}
	}


	/// <summary>
	/// Spending MP clamps only the lower bound.
	/// </summary>
	public void ExecuteConsumeMp(int value)
	{
		if (this.isDead)
		{
			return;
		}
		this.nowMp -= value;
		if (this.nowMp < 0)
		{
			this.nowMp = 0;
		}
	}

    /// <summary>
    /// 復活
    /// </summary>
    public void ExecuteRevive(int value)
    {
		if (this.isAlive)
		{
			return;
		}

        // A zero or negative value is raised to 1 so that the revive still takes effect.
        if (value <= 0)
        {
            value = 1;
        }
		this.nowHp += value;
		this.reviveCount++;
        if (this.nowHp < 0)
        {
            this.nowHp = 0;
        }
        if (this.nowHp > this.hp)
        {
            this.nowHp = this.hp;
        }
    }

    /// <summary>
    /// ターン終了時の自動ＭＰ回復
    /// </summary>
	public virtual void ExecuteAutoMpRecover()
	{
		// Recovery is skipped under the mind damage effect, for enemies in normal battles, at full
		// MP, or when the passive charge total is not positive. With nowMp 90, mp 100 and charge
		// 20, nowMp ends at 100 and the event reports before 90 and after 100.
		if (CheckEffect(3, GameValue.effectPassiveMindDamage))
		{
			return;
		}
		if (isEnemy && BaseGameBattle.isNormalBattle)
		{
			return;
		}
        if (this.nowMp >= this.mp)
        {
            return;
        }
		int before = this.nowMp;
		int val = GetPassiveValue(GameValue.effectPassiveAddMpCharge);
        if (val <= 0)
        {
            return;
        }
        this.ExecuteDamageMp(val * -1);
		BaseGameBattle.ActionForHealMpLight(this, val, before, this.nowMp);
    }

    /// <summary>
    /// フェイズ（スキル終わり）終了時の自動ＭＰ回復
    /// </summary>
	public virtual void ExecuteAutoMpRecoverForPhase()
	{
		// Same guards as ExecuteAutoMpRecover except the check on a non-positive charge value.
		if (CheckEffect(3, GameValue.effectPassiveMindDamage))
		{
			return;
		}
		if (isEnemy && BaseGameBattle.isNormalBattle)
		{
			return;
		}
		if (this.nowMp >= this.mp)
		{
			return;
		}
		int before = this.nowMp;
		int val = GetPassiveValue(GameValue.effectPassiveAddMpCharge);
		this.ExecuteDamageMp(val * -1);
		BaseGameBattle.ActionForHealMpLight(this, val, before, this.nowMp);
    }

    /// <summary>
    /// 自動行動の決定
    /// </summary>
    public void ExecuteAI()
	{
		// A unit that already has commands this turn keeps them.
		if (this.commands.Count > 0)
		{
			return;
		}	

		List<int> skillIds = new List<int>();
		// Targets are the living members of the opposite side, sorted by current HP ascending, so
		// the default target is the one with the least HP.
		List<GameBattleUnit> targetMember = (!this.isEnemy) ? BaseGameBattle.GetUnitByAliveEnemies() : BaseGameBattle.GetUnitByAlivePlayers();
        targetMember.Sort((GameBattleUnit x,GameBattleUnit y) => x.nowHp - y.nowHp);

		int defaultTarget = (targetMember.Count == 0) ? -1 : targetMember[0].id;

		// A player's chosen enemy slot overrides the default when that enemy is among the living
		// targets.
		if (this.isPlayer && BattleAction.Instance.selectTargetEnemy > 0)
        {
            if (targetMember.Find(x => x.partyMember == BattleAction.Instance.selectTargetEnemy && x.isEnemy) != null)
            {
                defaultTarget = targetMember.Find(x => x.partyMember == BattleAction.Instance.selectTargetEnemy && x.isEnemy).id;
            }
        }

        // In rank battles on auto, enemies and tactics-2 players use arena tactics, which queue
        // their own commands.
        if (BaseGameBattle.isRankBattle && BattleAction.Instance.AutoMode)
        {
            if (GameValue.battleTactics == 2 || this.isEnemy )
            {
                this.TacticsArena(targetMember, defaultTarget, BaseGameBattle.turn);
                return;
            }
        }

		// Enemies built from another player's unit (routine -1) use arena tactics in any battle
		// mode.
		if (this.unitRoutine == -1 && isEnemy)
		{
			this.TacticsArena(targetMember, defaultTarget, BaseGameBattle.turn);
			return;
		}

		if (this.isEnemy)//レイド戦のボス基準に行う敵も含まれている
		{
			
			skillIds.AddRange(MasterEnemyRoutineModel.ExecuteActions(this, BaseGameBattle.turn));
			defaultTarget = -1;//isEnemyの時点でMasterEnemyRoutineModel.ExecuteActionsでDrawTargetsを開始している
		}
		else if (GameValue.battleTactics == 1)//アドバンス操作
		{
			// With tactics 1 the unit queues its inherit skill with no preset target, or a plain
			// attack if it has none.
			MasterSkillModel ms = this.masterUnit.inhermitSkill;
			if (ms != null) { defaultTarget = -1; skillIds.Add(ms.id); }
			else { skillIds.Add(-1); }
		}
		else if (GameValue.battleTactics == 2)
		{
			this.TacticsType2AI(targetMember);
			return;
		}
		else if (GameValue.battleTactics == 3)
		{
			// abort
		}
		else
		{
			skillIds.Add(-1);
		}
		// Skill ids map to actions: -1 attack, -2 guard, -3 action 5, positive ids a skill; 0 and
		// anything below -3 keep action 1.
		foreach (int s in skillIds)
		{
			int act = 1;

			if(s == -1)
			{
				act = ((int)ActionCommandType.Attack);
			}
			else if(s == -2)
			{
				act = ((int)ActionCommandType.Guard);
			}
			else if(s == -3)
			{
				act = 5;
			}
			else if (s > 0)
			{
				act = ((int)ActionCommandType.Skill);
			}
			// Auto commands skip the skill history that SetCommand records.
			SetCommandForAuto(act, defaultTarget, s);
		}

	}

	/// <summary>
	/// 回復するか
	/// </summary>
	public bool IsAutoHeal()
	{
        // 体力が３割以下
        float per_hp = ((float)this.nowHp / (float)this.hp);
        // Below 30% of max HP: nowHp 250 of 1000 (0.25) returns true, while 300 (0.30) returns
        // false.
        if (per_hp < 0.3f) { return true; };

		return false;
	}


	// プレイヤーのタイプ2
	public void TacticsType2AI(List<GameBattleUnit> units)
	{
		// A new full-tactics helper is created on every call and given this unit and the sorted
		// target list.
		GameBattleUnitAITacticsTypeFull aiFuncs = new GameBattleUnitAITacticsTypeFull( this );
		aiFuncs.TacticsType2AI(units);
	}


	public void TacticsArena(List<GameBattleUnit> units, int target, int turn)
	{
		GameBattleUnitAITacticsArena aiFuncs = new GameBattleUnitAITacticsArena(this);

		aiFuncs.TacticsArena(units, target, turn);
	}

	public void ResetCommand()
	{
        commands = new List<Dictionary<int, int>>();
	}

	public List<int> GetSkillHistories()
	{
		return skillHistories;
	}

	public void SetSkillHistories(int id)
	{
		// Ignores ids already in the history, unknown ids, and skills that are not among this
		// unit's battle skills.
		if(skillHistories.Contains(id))
		{
			return;
		}
		MasterSkillModel m = MasterSkillModel.Find( x => x.id == id );
		if (m == null)
		{
			return;
		}
		if(!battleSkills.Contains(m))
		{
			return;
		}
		// Keeps the three most recent distinct skills; adding a fourth drops the oldest entry
		// first.
		if(skillHistories.Count < 3)
		{
		}
		else
		{
			skillHistories.RemoveAt(0);
		}
		skillHistories.Add(id);
	}

	/// <summary>
	/// Manual commands; skill commands are also recorded in the skill history.
	/// </summary>
	public void SetCommand(int action, int target, int commandId)
    {
        Dictionary<int, int> hash = new Dictionary<int, int>();
        hash[1] = action;
        hash[2] = target;
        hash[3] = commandId;
        this.commands.Add(hash);
        
		if(action == ((int)ActionCommandType.Skill))//スキル
		{
			SetSkillHistories(commandId);
		}
	}

	public void SetCommandForAuto( int action, int target, int commandId )
	{
		Dictionary<int, int> hash = new Dictionary<int, int>();
		hash[1] = action;
		hash[2] = target;
		hash[3] = commandId;
		commands.Add( hash );
	}

    /// <summary>
    /// CreateAtlas is called on every read; returns null when no atlas object is produced.
    /// </summary>
    public UIAtlas uiAtlasFrame
    {
        get
        {
			GameObject gameobject = GameCore.instance.CreateAtlas(frameKeyName, true);
            return (gameobject != null) ? gameobject.GetComponent<UIAtlas>() : null;
        }
    }
    public UIAtlas uiAtlasFull
    {
        get
        {
			GameObject gameobject = GameCore.instance.CreateAtlas(fullKeyName, true);
            return (gameobject != null) ? gameobject.GetComponent<UIAtlas>() : null;
        }
    }

    /// <summary>
    /// Fills HP, sets starting MP and registers the unit. The constructors call this unless isInit
    /// is false.
    /// </summary>
    public void Init(bool isEnemyArena = false)
    {
        this.nowHp = this.hp;
		InitStartAddMp(isEnemyArena);
		BaseGameBattle.units.Add(this);
    }

    private void InitStartAddMp(bool isEnemyArena = false)
    {
        int defaultMp = 100;
        if (isEnemyArena)
        {
            defaultMp = 100;
        }

        // Starting MP is 100 plus the start-MP passive, capped by GetSpMax: with a cap of 120,
        // passive 30 gives 120 and passive 10 gives 110.
        defaultMp += GetPassiveValue(GameValue.effectPassiveStartAddMp);
        if (defaultMp > MasterDefineModel.GetSpMax())
        { defaultMp = MasterDefineModel.GetSpMax(); }
        nowMp = defaultMp;

        // When the GameManager flag is set, MP starts full instead.
        if (SingletonMonoBehaviour<GameManager>.Instance.isBattleStartSpMax)
        {
            nowMp = mp;
        }
	}

    /// <summary>
    /// Resets a type 1 unit from the user unit without leader bonuses and refills HP and MP. The
    /// skill id list is replaced, but skill lists cached earlier are kept.
    /// </summary>
    public void Update(UserUnitModel unit)
    {
        this.unitLv = unit.lv;
        this.element = unit.element;
        this.hp = unit.fixedBattleHp;
		this.nowHp = this.hp;
		this.mp = unit.fixedBattleMp;
		this.nowMp = this.mp;
		this.atk = unit.fixedBattleAtk;
        this.def = unit.fixedBattleDef;
        this.spd = unit.fixedBattleSpd;
        this.mat = unit.fixedBattleMat;
        this.mdf = unit.fixedBattleMdf;
        this.hit = unit.fixedBattleHit;
        this.avoid = unit.fixedBattleAvoid;
        this.critical = unit.fixedBattleCritical;
        this.attackWeaponType = (unit.equip_1 == null) ? -1 : unit.equip_1.type;
        this.unitType = 1;
        this.unitImageId = unit.baseMasterJob.GetImageJob(this.element);
        this.masterId = unit.id;
        this.jobNowLv = unit.mainJobLv;
        this.jobId = unit.baseMasterJob.id;
        this.masterUnitId = unit.masterUnitId;

		this.fullKeyName = unit.baseMasterJob.GetFullKey(this.element);
		this.frameKeyName = unit.baseMasterJob.GetFrameKey(this.element);
		this.displayName = unit.masterUnit.name;

		this.skills = new List<int>();
		foreach (var a in unit.validDupSkills)
		{
			this.skills.Add(a.id);
		}
		foreach (var a in unit.passiveSkills)
		{
			this.skills.Add(a.id);
		}
    }

    /// <summary>
    /// クエストを進める毎に基礎値とＨＰＭＰを元に戻す
    /// </summary>
    public void UpdateForDungeon(UserUnitModel unit)
    {
        // Unlike Update, dead units keep their current HP and MP, so they stay dead between quest
        // stages.
        this.unitLv = unit.lv;
        this.element = unit.element;
        this.hp = unit.fixedBattleHp;
		if (this.isAlive)
        {
            this.nowHp = this.hp;
        }
        this.mp = unit.fixedBattleMp;
		if (this.isAlive)
        {
            this.nowMp = this.mp;
		}
		this.atk = unit.fixedBattleAtk;
        this.def = unit.fixedBattleDef;
        this.spd = unit.fixedBattleSpd;
        this.mat = unit.fixedBattleMat;
        this.mdf = unit.fixedBattleMdf;
        this.hit = unit.fixedBattleHit;
        this.avoid = unit.fixedBattleAvoid;
        this.critical = unit.fixedBattleCritical;
        this.attackWeaponType = (unit.equip_1 == null) ? -1 : unit.equip_1.type;
        this.unitType = 1;
        this.unitImageId = unit.baseMasterJob.GetImageJob(this.element);
        this.masterId = unit.id;
        this.jobNowLv = unit.mainJobLv;
        this.jobId = unit.baseMasterJob.id;
        this.masterUnitId = unit.masterUnitId;

		this.fullKeyName = unit.baseMasterJob.GetFullKey(this.element);
		this.frameKeyName = unit.baseMasterJob.GetFrameKey(this.element);
        this.displayName = unit.masterUnit.name;

		this.skills = new List<int>();
		foreach (var a in unit.validDupSkills)
		{
			this.skills.Add(a.id);
		}
		foreach (var a in unit.passiveSkills)
		{
			this.skills.Add(a.id);
		}
    }

	/// <summary>
	/// Counterpart of the string constructor: the int keys 1 to 4 become the string keys it reads
	/// back.
	/// </summary>
	public string GenerateJsonString()
    {
		Dictionary<int, object> j = new Dictionary<int, object>();
		j[1] = dataInt;
		j[2] = dataStr;
		j[3] = effects;
		j[4] = skills;
		return JsonObject.JsonEncode(j);
    }

    /// <summary>
    /// ゲームのユニットの属性を元に属性スプライト名称返す
    /// </summary>
    public string ElementSpriteName()
    {
        // D2 pads to two digits, so element 3 gives unit_zokusei_03.
        return "unit_zokusei_" + this.element.ToString("D2");
    }

	/// <summary>
	/// ゲームのユニットの属性を元に属性スプライト名称返す
	/// </summary>
	public string ElementFrameSpriteName()
	{
		return "unit_list_border_" + this.element.ToString("D2");
	}

    /// <summary>
    /// ＭＰが回復するターン数を返す
    /// </summary>
    public int MpRecoveryTurnNum()
    {
        return MasterDefineModel.GetMpRecoveryTrunNum();
    }

    /// <summary>
    /// 自分の弱点となる属性の取得(table 1, 2)
    /// </summary>
    public int MyWeakElement1()
    {
		// Element 1 and any value outside 2 to 6 return 1; otherwise 2 gives 3, 3 gives 4, 4 gives
		// 2, 5 gives 6 and 6 gives 5.
		int weak = 1;
		if (this.element == 2) { weak = 3; }
		else if (this.element == 3) { weak = 4; }
		else if (this.element == 4) { weak = 2; }
		else if (this.element == 5) { weak = 6; }
		else if (this.element == 6) { weak = 5; }
		return weak;
    }

    /// <summary>
    /// 自分の弱点となる属性の取得(table 2, 2)
    /// </summary>
    public int MyWeakElement2(int val)
    {
		// Returns val unchanged unless the element is 2 to 6: 2 gives 4, 3 gives 2, 4 gives 3, and
		// 5 and 6 map to themselves.
		int weak = val;
		if (this.element == 2) { weak = 4; }
		else if (this.element == 3) { weak = 2; }
		else if (this.element == 4) { weak = 3; }
		else if (this.element == 5) { weak = 5; }
		else if (this.element == 6) { weak = 6; }
		return weak;
    }

    public MasterUnitModel masterUnit
    {
		get
		{
			if(_masterUnit == null)
			{
                // Looked up once by masterUnitId; a failed lookup leaves it null and is retried on
                // the next read.
                _masterUnit = MasterUnitModel.Find(x => x.id == masterUnitId);
			}
			return _masterUnit;
		}
    }

    public bool IsMaxMp()
	{
		return this.nowMp >= this.mp;
	}

	public bool IsHpDenger()
	{
		// Fraction of max HP: below 0.3 counts as danger here, and below 0.1 in IsHpDeadAction.
		float per_hp = (float)this.nowHp / (float)this.hp;
		return per_hp < 0.3f;
	}

	public bool IsHpDeadAction()
	{
		float per_hp = (float)this.nowHp / (float)this.hp;
		return per_hp < 0.1f;
	}

	public bool IsHpSub()
	{
		return this.nowHp < this.hp;
	}

    public bool IsCheckActionEndUnit()
    {
		return GameBattle.IsCheckCompleteUnit(this);
    }

	public MasterSkillModel GetLeaderSkill()
	{
		// An unset id (-1) means no leader skill; otherwise the skill found is cached after the
		// first lookup.
		int id = leaderSkillId;
		if (id == -1)
		{
			return null;
		}
		if (_leaderSkill == null)
		{
			_leaderSkill = MasterSkillModel.Find(x => x.id == id);
		}
		return _leaderSkill;
	}

	public MasterSkillModel GetFriendLeaderSkill()
	{
		int id = friendleaderSkillId;
		if (id == -1)
		{
			return null;
		}
		if (_friendleaderSkill == null)
		{
			_friendleaderSkill = MasterSkillModel.Find(x => x.id == id);
		}
		return _friendleaderSkill;
	}

	/// <summary>
	/// Enemies take only the enemy leader skill, while players take both the player and friend
	/// leader skills. A missing skill leaves its slot unset at -1.
	/// </summary>
	private void SetLeaderSkillId(bool isEnemy)
	{
		if (isEnemy)
		{
			MasterSkillModel skill = GameBattle.enemyLeaderSkill;
			if (skill != null)
			{
				this.leaderSkillId = skill.id;
			}
		}
		else
		{
			MasterSkillModel skill = GameBattle.playerLeaderSkill;
			if (skill != null)
			{
				this.leaderSkillId = skill.id;
			}
			skill = GameBattle.friendLeaderSkill;
			if (skill != null)
			{
				this.friendleaderSkillId = skill.id;
			}
		}
	}

	/// <summary>
	/// Sums one effect over both leader skills, passing this unit's element.
	/// </summary>
	private int GetAddLeaderEffectValues(int effect)
	{
		int val = 0;
		var leader = GetLeaderSkill();
		if (leader != null) { val = val + leader.GetAddEffectValues(effect, element); }
		var friendLeaderSkill = GetFriendLeaderSkill();
		if (friendLeaderSkill != null) { val = val + friendLeaderSkill.GetAddEffectValues(effect, element); }
		return val;
	}

	private int GetLeaderSkillAddHp(int hp)
	{
		// Flat part plus the rate part, taken as a percent of the raw stat and rounded down: raw
		// 1000 with flat 50 and rate 10 gives 50 + floor(1000 × 0.10) = 150.
		return GetAddLeaderEffectValues(GameValue.effectPassiveHp) + Mathf.FloorToInt(hp * (GetAddLeaderEffectValues(GameValue.effectPassiveHpRate) / 100f));
	}
    /// <summary> リーダー分の加算MP(いまだにMP値ではなくSP値なので、SPからMPへ作り替え予定) </summary>
	private int GetLeaderSkillAddMp(int mp)
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveMp) + Mathf.FloorToInt(mp * (GetAddLeaderEffectValues(GameValue.effectPassiveMpRate) / 100f));
	}

	private int GetLeaderSkillAddAtk(int atk)
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveAtk) + Mathf.FloorToInt(atk * (GetAddLeaderEffectValues(GameValue.effectPassiveAtkRate) / 100f));
	}

	private int GetLeaderSkillAddDef(int def)
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveDef) + Mathf.FloorToInt(def * (GetAddLeaderEffectValues(GameValue.effectPassiveDefRate) / 100f));
	}

	private int GetLeaderSkillAddSpd(int spd)
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveSpd) + Mathf.FloorToInt(spd * (GetAddLeaderEffectValues(GameValue.effectPassiveSpdRate) / 100f));
	}

	private int GetLeaderSkillAddMat(int mat)
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveMat) + Mathf.FloorToInt(mat * (GetAddLeaderEffectValues(GameValue.effectPassiveMatRate) / 100f));
	}

	private int GetLeaderSkillAddMdf(int mdf)
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveMdf) + Mathf.FloorToInt(mdf * (GetAddLeaderEffectValues(GameValue.effectPassiveMdfRate) / 100f));
	}

	/// <summary>
	/// Hit, avoid and critical take only the flat leader value; they have no rate part.
	/// </summary>
	private int GetLeaderSkillAddHit()
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveHit);
	}

	private int GetLeaderSkillAddAvoid()
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveAvoid);
	}

	private int GetLeaderSkillAddCritical()
	{
		return GetAddLeaderEffectValues(GameValue.effectPassiveCritical);
	}

	public bool isBoss
	{
		get
		{
			// Boss status needs an enemy whose key name contains boss, matched case-sensitively.
			return isEnemy && (fullKeyName.IndexOf("boss") >= 0);
		}
	}

    #region WORDS
    /// <summary>
    /// Skill, Item and Guard take 2, 3 and 4 by implicit numbering. Commands store these as plain
    /// ints, and ExecuteAI also queues action 5, which has no member here.
    /// </summary>
    public enum ActionCommandType
    {
        None = -1,
        Attack = 1,
        Skill,
        Item,
        Guard,
        Charge = 10,
    }
    #endregion
}
