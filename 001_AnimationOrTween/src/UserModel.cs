/*
 * Holds the signed-in player's server-sent state as separate JSON records and turns it into
 * ready-to-use values: currencies, AP and arena BP regeneration, capacity limits, quest, dungeon,
 * arena, coop and casino progress, and scheduled event slots. The Set* methods replace a record
 * whole, and the getters read fields from it on each call, falling back to defaults when the
 * record is still null. A few derived values (level, AP inputs, master level row, BP heal time,
 * helper ids) are cached in nullable fields, and SetUserStatus or SetUserArenaBattleRank reset
 * them. Local preferences such as selections, sort order and sound or speed options go through the
 * base class's LoadInt/SaveInt under fixed keys. Unlock conditions are checked and described
 * through the static CheckCondition and GetConditionInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserModel : CommonModel
{
    /// <summary>
    /// Backing field for the shared instance, created on the first read of myUser.
    /// </summary>
    private static UserModel _myUser;

    /// <summary>
    /// The speed option runs from OPTION_SPD_MIN to OPTION_SPD_MAX, and both the optionSpdOption
    /// setter and optionSpdOptionNext wrap around at these ends.
    /// </summary>
    public const int OPTION_SPD_MAX = 2;

    public const int OPTION_SPD_MIN = 0;

    /// <summary>
    /// Raw server records. Each one stays null until its Set* method runs, and the getters fall
    /// back to defaults while it is null.
    /// </summary>
    private JsonObject user;

    private JsonObject userStatus;

    private JsonObject userExtension;

    private JsonObject userLogin;

    private JsonObject userQuestAction;

    private JsonObject userArenaBattleRank;

    private JsonObject userArenaAction;

    private JsonObject userDungeonAction;

    private JsonObject coopUserStatus;

    private JsonObject coopUserAction;

    private UserCasinoActionModel userCasinoAction;

    /// <summary>
    /// Nullable caches: null means not computed yet. SetUserStatus resets them to null so they are
    /// read again from the new record.
    /// </summary>
    private int? levelValue;

    private int? nowApValue;

    /// <summary>
    /// Parsed form of the helper_user_id_data JSON list, filled lazily by IsHelpOnceUser.
    /// </summary>
    private List<int> _helperUserIdList;

    private int? maxApValue;

    private string lastApHealValue;

    private int? lastApHealUnixTimeValue;

    private MasterLevelModel masterLevelNow;

    private string _arenaLastBpHeal;

    private int? _arenaLastBpHealUnixTime;

    public CasinoPokerModel pokerModel;

    public CasinoHiLowModel hiLowModel;

    public static UserModel myUser
    {
        get
        {
            if (_myUser == null)
            {
                _myUser = new UserModel();
            }
            return _myUser;
        }
    }

    public int userId
    {
        get
        {
            // Gives -1 when no user record has been set, so it can't clash with a real id.
            return (user != null) ? user.GetInt("id") : (-1);
        }
    }

    public string gameId
    {
        get
        {
            return (user != null) ? user.GetString("game_id") : string.Empty;
        }
    }

    public string friendId
    {
        get
        {
            return (user != null) ? user.GetString("friend_id") : string.Empty;
        }
    }

    public string guerrillaGroup(int user_id)
    {
        // Sorts an id into one of five groups by its remainder mod 5, for example 12 → 2 → "C". A
        // negative id gives a negative remainder that no branch matches, so the last line returns
        // "A".
        if (user_id % 5 == 0 || user_id % 5 == 5)
        {
            return "A";
        }
        if (user_id % 5 == 1)
        {
            return "B";
        }
        if (user_id % 5 == 2)
        {
            return "C";
        }
        if (user_id % 5 == 3)
        {
            return "D";
        }
        if (user_id % 5 == 4)
        {
            return "E";
        }
        return "A";
    }

    public string GetGuerrillaStartTime(int condition_type, int no, int add_day = 0)
    {
        // Unless condition_type is 6, the day of the month (shifted by add_day) is added to the
        // id, so the group rotates each day. For example, user 12 on day 3 gives 15, then group
        // "A", then key GUERRILLA_GROUP_A_<no>.
        int group = (condition_type != 6) ? (userId + XDate.NowDate.AddDays((double)add_day).Day) : userId;
        string valueToString = MasterDefineModel.GetValueToString("GUERRILLA_GROUP_" + guerrillaGroup(group) + "_" + no);
        // When the master define has no value for this slot, a fixed fallback timestamp string is
        // returned. The callers below skip any slot whose unix time is not positive.
        if (valueToString == string.Empty)
        {
            return "1970-01-01 09:00:00";
        }
        // The date part always comes from today, even when add_day shifted the group, and month
        // and day are not zero-padded. The master value is appended as the time of day.
        return XDate.NowDate.Year + "-" + XDate.NowDate.Month + "-" + XDate.NowDate.Day + " " + valueToString;
    }

    public int guerrillaCount
    {
        get
        {
            return MasterDefineModel.GetValueToInt("GUERRILLA_COUNT");
        }
    }

    /// <summary>
    /// Returns the 1-based slot that is running now, or 0 if none is. A slot runs from its start
    /// for extend_value minutes, ends included. For example, with a 12:00 start and extend_value
    /// 60, a call at 12:30 returns that slot. Slots are checked in index order, so the first match
    /// wins.
    /// </summary>
    public int GetNowGuerrillaNo(int condition_type, int extend_value)
    {
        int nowUnixTime = XDate.NowUnixTime;
        for (int i = 1; i <= guerrillaCount; i++)
        {
            int unixTime = XDate.GetUnixTime(GetGuerrillaStartTime(condition_type, i));
            int endTime = unixTime + extend_value * 60;
            if (unixTime <= nowUnixTime && endTime >= nowUnixTime && unixTime > 0)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the lowest-numbered slot whose start is still ahead of now, or 0. This is the
    /// earliest upcoming slot only if the master times rise with the slot number.
    /// </summary>
    public int nearGuerrillaNo(int condition_type)
    {
        int nowUnixTime = XDate.NowUnixTime;
        for (int i = 1; i <= guerrillaCount; i++)
        {
            int unixTime = XDate.GetUnixTime(GetGuerrillaStartTime(condition_type, i));
            if (nowUnixTime < unixTime && unixTime > 0)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Builds one text entry per slot that has a valid start, each showing its start and end time
    /// of day. Slots with no master value are left out, and the result is empty if none are valid.
    /// </summary>
    public string GetGuerrillaTimeTable(int condition_type, int extend_value, int add_day = 0)
    {
        string text = string.Empty;
        for (int i = 1; i <= guerrillaCount; i++)
        {
            int unixTime = XDate.GetUnixTime(GetGuerrillaStartTime(condition_type, i, add_day));
            int endTime = unixTime + extend_value * 60;
            if (unixTime > 0)
            {
                text = text + "\n第" + i + "回　" + XDate.GetDate(unixTime).TimeOfDay.ToString() + " ~ " + XDate.GetDate(endTime).TimeOfDay.ToString() + "\n";
            }
        }
        return text;
    }

    public int level
    {
        get
        {
            if (!levelValue.HasValue)
            {
                // Without a status record this caches 1, and the cache stays until SetUserStatus
                // clears it.
                levelValue = (userStatus != null) ? userStatus.GetInt("level") : 1;
            }
            return levelValue.Value;
        }
    }

    public int exp
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("exp") : 0;
        }
    }

    public int needExp
    {
        get
        {
            // Relies on the cached level, so it changes only after SetUserStatus.
            return MasterLevelModel.GetNeedExp(level);
        }
    }

    public string name
    {
        get
        {
            return (userStatus != null) ? userStatus.GetString("name") : "無名の戦士";
        }
    }

    public string displayName
    {
        get
        {
            // Appending an empty string turns the name into a new string with the same text.
            return name + string.Empty;
        }
    }

    public int gameMoney
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("game_money") : 0;
        }
    }

    public int gamePayCoin
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("pay_stone") : 0;
        }
    }

    public int gameFreeCoin
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("free_stone") : 0;
        }
    }

    public int gamePoint
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("game_point") : 0;
        }
    }

    public int frinedPoint
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("friend_point") : 0;
        }
    }

    public bool isMaxFriendPoint
    {
        get
        {
            // Counts as full once the friend point total reaches the master cap, including any
            // amount above it.
            return frinedPoint >= MasterDefineModel.GetMaxFrindPoint();
        }
    }

    public int gameCoin
    {
        get
        {
            // The total spendable coin is the paid and free stone counts added together.
            return gamePayCoin + gameFreeCoin;
        }
    }

    public int casinoChip
    {
        get
        {
            return (userStatus != null) ? userStatus.GetInt("casino_chip") : 0;
        }
    }

    public int gameTicket
    {
        get
        {
            return UserItemModel.GetTicketCount();
        }
    }

    public int tutorialPoint
    {
        get
        {
            // Defaults to 1 with no status record, so isTutorial reads true before the status
            // arrives.
            return (userStatus != null) ? userStatus.GetInt("tutorial") : 1;
        }
    }

    public bool isTutorial
    {
        get
        {
            return tutorialPoint > 0;
        }
    }

    /// <summary>
    /// The server value is only a snapshot from the last heal. Points regenerated since then are
    /// added on the fly and the sum is capped at maxAp. A stored value already at or above the cap
    /// is returned unchanged. For example, now_ap 10, max 20, charge time 300 s and 1000 s elapsed
    /// give 10 + 3 = 13.
    /// </summary>
    public int nowAp
    {
        get
        {
            if (!nowApValue.HasValue)
            {
                nowApValue = (userStatus != null) ? userStatus.GetInt("now_ap") : 0;
            }
            int ap = nowApValue.Value;
            int max = maxAp;
            if (ap < max)
            {
                ap += addAp;
                if (ap > max)
                {
                    ap = max;
                }
            }
            return ap;
        }
    }

    /// <summary>
    /// Parses the helper id list on first use and then searches it in a linear scan. An empty
    /// string returns false without caching anything, so later calls read the field again.
    /// </summary>
    public bool IsHelpOnceUser(int userId)
    {
        if (userStatus == null)
        {
            return false;
        }
        if (_helperUserIdList == null)
        {
            string helperIdsJson = userStatus.GetString("helper_user_id_data");
            if (helperIdsJson == string.Empty)
            {
                return false;
            }
            JsonObject jsonObject = new JsonObject(helperIdsJson);
            List<object> list = jsonObject.GetList();
            _helperUserIdList = new List<int>();
            foreach (object item in list)
            {
                int item2 = Convert.ToInt32(item);
                _helperUserIdList.Add(item2);
            }
        }
        foreach (int helperUserId in _helperUserIdList)
        {
            if (helperUserId == userId)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes an empty JSON list into the record and drops the cache, so the next IsHelpOnceUser
    /// call parses the empty list and returns false.
    /// </summary>
    public void ClearHelperUserIdData()
    {
        if (userStatus != null)
        {
            userStatus.SetString("helper_user_id_data", "[]");
            _helperUserIdList = null;
        }
    }

    private string lastDungeonDate
    {
        get
        {
            return (userStatus != null) ? userStatus.GetString("last_dungeon_date") : "1999/09/09 09:00:00";
        }
    }

    public DateTime GetLastDungeonDate
    {
        get
        {
            return XDate.GetDate(lastDungeonDate);
        }
    }

    public int maxAp
    {
        get
        {
            if (!maxApValue.HasValue)
            {
                // Taken from the master row for the cached level, or 0 when that row is null.
                maxApValue = ((masterLevel != null) ? masterLevel.ap : 0);
            }
            return maxApValue.Value;
        }
    }

    /// <summary>
    /// Counts whole charge periods since the last heal by integer division, so a partial period
    /// adds nothing. No elapsed time, or a negative one, gives 0.
    /// </summary>
    public int addAp
    {
        get
        {
            int elapsed = apTimeDistance;
            if (elapsed > 0)
            {
                return elapsed / MasterDefineModel.GetApChargeTime();
            }
            return 0;
        }
    }

    public int apTimeDistance
    {
        get
        {
            return XDate.NowUnixTime - lastApHealUnixTime;
        }
    }

    /// <summary>
    /// Gives the seconds until AP is full: missing points times the charge time, minus the progress
    /// already made in the current period, plus 5. For example, charge 300, 3 missing and 1000 s
    /// elapsed give 900 − 100 + 5 = 805. SetUserStatus uses this to time the AP notification.
    /// </summary>
    public int apMaxTimeSec
    {
        get
        {
            int missing = maxAp - nowAp;
            if (missing > 0)
            {
                int secondsLeft = missing * MasterDefineModel.GetApChargeTime();
                int elapsed = apTimeDistance;
                if (elapsed > 0)
                {
                    secondsLeft -= elapsed % MasterDefineModel.GetApChargeTime();
                }
                return secondsLeft + 5;
            }
            return 0;
        }
    }

    /// <summary>
    /// Formats the time to the next single point as mm:ss. With charge 300, 3 missing and 1000 s
    /// elapsed, the remaining time is 800, and 800 % 300 = 200 gives "03:20". The result is empty
    /// when AP is full or no time has passed.
    /// </summary>
    public string displayApTime
    {
        get
        {
            int elapsed = apTimeDistance;
            if (elapsed > 0)
            {
                int missing = maxAp - nowAp;
                if (missing > 0)
                {
                    int secondsLeft = missing * MasterDefineModel.GetApChargeTime();
                    secondsLeft -= elapsed % MasterDefineModel.GetApChargeTime();
                    if (secondsLeft > 0)
                    {
                        int secondsToNext = secondsLeft % MasterDefineModel.GetApChargeTime();
                        int minutes = secondsToNext / 60;
                        int seconds = secondsToNext % 60;
                        return minutes.ToString("D2") + ":" + seconds.ToString("D2");
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
            return string.Empty;
        }
    }

    public string lastApHeal
    {
        get
        {
            if (lastApHealValue == null)
            {
                // When there is no status record, a fixed fallback timestamp is used instead of a
                // real heal time.
                lastApHealValue = ((userStatus != null) ? userStatus.GetString("last_ap_heal") : "1999/09/09 09:00:00");
            }
            return lastApHealValue;
        }
    }

    public int lastApHealUnixTime
    {
        get
        {
            if (!lastApHealUnixTimeValue.HasValue)
            {
                // Converted once and cached. Both addAp and the displayed timers measure elapsed
                // time from this value.
                lastApHealUnixTimeValue = XDate.GetUnixTime(lastApHeal);
            }
            return lastApHealUnixTimeValue.Value;
        }
    }

    public int nowExtendUnitCount
    {
        get
        {
            return (userExtension != null) ? userExtension.GetInt("unit") : 0;
        }
    }

    public int extendUnitCount
    {
        get
        {
            // Each purchased extension adds the step from the master define. For example, 3
            // extensions with a step of 5 add 15 slots on top of the level's base count.
            return nowExtendUnitCount * MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_STEP");
        }
    }

    public int nowUnitCount
    {
        get
        {
            return UserUnitModel.GetAllUnits().Count;
        }
    }

    public int maxUnitCount
    {
        get
        {
            return extendUnitCount + masterLevel.unit_count;
        }
    }

    public int nowExtendItemCount
    {
        get
        {
            return (userExtension != null) ? userExtension.GetInt("item") : 0;
        }
    }

    public int extendItemCount
    {
        get
        {
            return nowExtendItemCount * MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_STEP");
        }
    }

    public int nowItemCount
    {
        get
        {
            // The predicate accepts every item, so this is the total number of items held.
            return UserItemModel.FindAll((UserItemModel x) => true).Count;
        }
    }

    public int maxItemCount
    {
        get
        {
            return extendItemCount + masterLevel.item_count;
        }
    }

    public int nowExtendFriendCount
    {
        get
        {
            return (userExtension != null) ? userExtension.GetInt("friend") : 0;
        }
    }

    public int extendFriendCount
    {
        get
        {
            return nowExtendFriendCount * MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_STEP");
        }
    }

    public int nowFriendCount
    {
        get
        {
            return UserFriendModel.GetList().Count;
        }
    }

    public int maxFriendCount
    {
        get
        {
            return extendFriendCount + masterLevel.friend_count;
        }
    }

    public MasterLevelModel masterLevel
    {
        get
        {
            if (masterLevelNow == null)
            {
                // Looked up for the cached level and kept until SetUserStatus clears it.
                masterLevelNow = MasterLevelModel.GetNowLevelStatus(level);
            }
            return masterLevelNow;
        }
    }

    public bool isMaxLv
    {
        get
        {
            // The player is at max level when the master has no row for the next level.
            return MasterLevelModel.GetNowLevelStatus(level + 1) == null;
        }
    }

    public bool isMaxAp
    {
        get
        {
            return nowAp >= maxAp;
        }
    }

    public bool isMaxBp
    {
        get
        {
            // Uses the regenerated BP value, so BP that refilled since the last server update
            // counts.
            return arenaNowBp >= arenaMaxBp;
        }
    }

    public bool isExtendMaxForUnit
    {
        get
        {
            // Compares the master extension cap with the number of purchases made, not with the
            // slot count.
            return MasterDefineModel.GetValueToInt("USER_EXTEND_UNIT_MAX") <= nowExtendUnitCount;
        }
    }

    public bool isExtendMaxForItem
    {
        get
        {
            return MasterDefineModel.GetValueToInt("USER_EXTEND_ITEM_MAX") <= nowExtendItemCount;
        }
    }

    public bool isExtendMaxForFriend
    {
        get
        {
            return MasterDefineModel.GetValueToInt("USER_EXTEND_FRIEND_MAX") <= nowExtendFriendCount;
        }
    }

    public bool isOverUnit
    {
        get
        {
            // True at or above the limit. isCheckOverUnit instead asks whether adding num would go
            // past it: with 98 of 100 units, adding 2 is allowed (100 > 100 is false), but adding
            // 3 is not.
            return nowUnitCount >= maxUnitCount;
        }
    }

    public bool isCheckOverUnit(int num)
    {
        return nowUnitCount + num > maxUnitCount;
    }

    public bool isOverItem
    {
        get
        {
            return nowItemCount >= maxItemCount;
        }
    }

    public bool isCheckOverItem(int num)
    {
        return nowItemCount + num > maxItemCount;
    }

    public bool isFirstForCompose
    {
        get
        {
            // A stored 0 means the feature has never been used. Without a status record this reads
            // true, as do the other first-use flags below.
            return (userStatus != null) ? (userStatus.GetInt("first_compose") == 0) : true;
        }
    }

    public bool isFirstForEvolution
    {
        get
        {
            return (userStatus != null) ? (userStatus.GetInt("first_evolution") == 0) : true;
        }
    }

    public bool isFirstForCrystal
    {
        get
        {
            return (userStatus != null) ? (userStatus.GetInt("first_crystal") == 0) : true;
        }
    }

    public bool isFirstForExtend
    {
        get
        {
            return (userStatus != null) ? (userStatus.GetInt("first_extend") == 0) : true;
        }
    }

    public bool isFirstForArena
    {
        get
        {
            return (userStatus != null) ? (userStatus.GetInt("first_arena") == 0) : true;
        }
    }

    public bool isFirstForTown
    {
        get
        {
            return (userStatus != null) ? (userStatus.GetInt("first_town") == 0) : true;
        }
    }

    public bool isFirstForCoop
    {
        get
        {
            return (userStatus != null) ? (userStatus.GetInt("first_coop") == 0) : true;
        }
    }

    public bool isDungeon
    {
        get
        {
            if (userDungeonAction == null)
            {
                return false;
            }
            // The player is in a dungeon only when a dungeon action record exists and holds a
            // positive dungeon id.
            return dungeonNowId > 0;
        }
    }

    public int dungeonNowId
    {
        get
        {
            if (userDungeonAction == null)
            {
                return -1;
            }
            return userDungeonAction.GetInt("master_dungeon_id");
        }
    }

    public int dungeonReserveContinueStatus
    {
        get
        {
            if (userDungeonAction == null)
            {
                return -1;
            }
            return userDungeonAction.GetInt("reserve_continue_status");
        }
    }

    public int dungeonPartyNumber
    {
        get
        {
            if (userDungeonAction == null)
            {
                return -1;
            }
            return userDungeonAction.GetInt("party_number");
        }
    }

    public int dungeonNowSection
    {
        get
        {
            if (userDungeonAction == null)
            {
                return 1;
            }
            // Sections are 1-based, so after two cleared quests the player is in section 3.
            return userDungeonAction.GetInt("quest_clear_count") + 1;
        }
    }

    public int dungeonTurn
    {
        get
        {
            if (userDungeonAction == null)
            {
                return 0;
            }
            return userDungeonAction.GetInt("turn");
        }
    }

    public int dungeonContinueCount
    {
        get
        {
            if (userDungeonAction == null)
            {
                return 0;
            }
            return userDungeonAction.GetInt("continue_count");
        }
    }

    public int dungeonUseAp
    {
        get
        {
            if (userDungeonAction == null)
            {
                return 0;
            }
            return userDungeonAction.GetInt("use_ap");
        }
    }

    public bool isQuest
    {
        get
        {
            if (userQuestAction == null)
            {
                return false;
            }
            // The player is in a quest only when a quest action record exists and its quest id is
            // positive.
            return questNowId > 0;
        }
    }

    public int questNowId
    {
        get
        {
            if (userQuestAction == null)
            {
                return -1;
            }
            return userQuestAction.GetInt("master_quest_id");
        }
    }

    public string questToken
    {
        get
        {
            if (userQuestAction == null)
            {
                return string.Empty;
            }
            return userQuestAction.GetString("token");
        }
    }

    public int questPartyNumber
    {
        get
        {
            if (userQuestAction == null)
            {
                return -1;
            }
            return userQuestAction.GetInt("party_number");
        }
    }

    public string questTroops
    {
        get
        {
            if (userQuestAction == null)
            {
                return string.Empty;
            }
            return userQuestAction.GetString("troops");
        }
    }

    public string questMoneys
    {
        get
        {
            if (userQuestAction == null)
            {
                return string.Empty;
            }
            return userQuestAction.GetString("moneys");
        }
    }

    public string questItems
    {
        get
        {
            if (userQuestAction == null)
            {
                return string.Empty;
            }
            return userQuestAction.GetString("items");
        }
    }

    public string questUnits
    {
        get
        {
            if (userQuestAction == null)
            {
                return string.Empty;
            }
            return userQuestAction.GetString("units");
        }
    }

    public bool checkPlayRankBattle
    {
        get
        {
            // A ranked battle needs at least one BP after regeneration.
            return arenaNowBp > 0;
        }
    }

    public bool checkPlayRankUpBattle
    {
        get
        {
            // A rank-up battle opens once the current points reach the requirement that the master
            // sets for the current rank.
            return arenaMaxPoint <= arenaNowPoint;
        }
    }

    public bool isRankBattle
    {
        get
        {
            if (userArenaAction == null)
            {
                return false;
            }
            // The arena action type marks the battle kind: 1 is a ranked battle, 2 a rank-up
            // battle and 3 a challenge battle.
            return arenaBattleType == 1;
        }
    }

    public bool isRankUpBattle
    {
        get
        {
            if (userArenaAction == null)
            {
                return false;
            }
            return arenaBattleType == 2;
        }
    }

    public bool isChallengeBattle
    {
        get
        {
            if (userArenaAction == null)
            {
                return false;
            }
            return arenaBattleType == 3;
        }
    }

    public int arenaPartyNumber
    {
        get
        {
            if (userArenaAction == null)
            {
                return 0;
            }
            return userArenaAction.GetInt("party_number");
        }
    }

    public string arenaTroops
    {
        get
        {
            if (userArenaAction == null)
            {
                return string.Empty;
            }
            return userArenaAction.GetString("troops");
        }
    }

    public int arenaBattleType
    {
        get
        {
            if (userArenaAction == null)
            {
                return 0;
            }
            return userArenaAction.GetInt("type");
        }
    }

    public int arenaBattleRank
    {
        get
        {
            if (userArenaBattleRank == null)
            {
                // Defaults to rank 1 when there is no rank record.
                return 1;
            }
            return userArenaBattleRank.GetInt("rank");
        }
    }

    public int arenaMedal
    {
        get
        {
            if (userArenaBattleRank == null)
            {
                return 0;
            }
            return userArenaBattleRank.GetInt("now_medal");
        }
    }

    public string arenaLastBpHeal
    {
        get
        {
            if (_arenaLastBpHeal == null)
            {
                // This value is cached until SetUserArenaBattleRank or SetUserStatus clears it.
                _arenaLastBpHeal = ((userArenaBattleRank != null) ? userArenaBattleRank.GetString("battle_lastdate") : "1999/09/09 09:00:00");
            }
            return _arenaLastBpHeal;
        }
    }

    public int arenaLastBpHealUnixTime
    {
        get
        {
            if (!_arenaLastBpHealUnixTime.HasValue)
            {
                _arenaLastBpHealUnixTime = XDate.GetUnixTime(arenaLastBpHeal);
            }
            return _arenaLastBpHealUnixTime.Value;
        }
    }

    public int arenaBpTimeDistance
    {
        get
        {
            return XDate.NowUnixTime - arenaLastBpHealUnixTime;
        }
    }

    /// <summary>
    /// Counts whole BP charge periods since the last battle timestamp, using the same integer
    /// division as addAp.
    /// </summary>
    public int arenaAddBp
    {
        get
        {
            int elapsed = arenaBpTimeDistance;
            if (elapsed > 0)
            {
                return elapsed / MasterDefineModel.GetBpChargeTime();
            }
            return 0;
        }
    }

    public int arenaNowBp
    {
        get
        {
            // With no rank record, BP is reported as full.
            if (userArenaBattleRank == null)
            {
                return arenaMaxBp;
            }
            int bp = userArenaBattleRank.GetInt("now_bp");
            int max = arenaMaxBp;
            // Unlike nowAp, the cap below applies in every case, so even a stored value above the
            // maximum is clamped. For example, now_bp 2, a charge time of 1800 s and 4000 s
            // elapsed give 2 + 2 = 4.
            if (bp < max)
            {
                bp += arenaAddBp;
            }
            if (bp > max)
            {
                bp = max;
            }
            return bp;
        }
    }

    public string arenaDisplayBpTime
    {
        get
        {
            // Works like displayApTime but uses BP charge time and the arena heal timestamp.
            int elapsed = arenaBpTimeDistance;
            if (elapsed > 0)
            {
                int missing = arenaMaxBp - arenaNowBp;
                if (missing > 0)
                {
                    int secondsLeft = missing * MasterDefineModel.GetBpChargeTime();
                    secondsLeft -= elapsed % MasterDefineModel.GetBpChargeTime();
                    if (secondsLeft > 0)
                    {
                        int secondsToNext = secondsLeft % MasterDefineModel.GetBpChargeTime();
                        int minutes = secondsToNext / 60;
                        int seconds = secondsToNext % 60;
                        return minutes.ToString("D2") + ":" + seconds.ToString("D2");
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
            return string.Empty;
        }
    }

    public int arenaMaxBp
    {
        get
        {
            // The BP cap is a constant 5 and does not come from master data.
            return 5;
        }
    }

    public int arenaNowPoint
    {
        get
        {
            if (userArenaBattleRank == null)
            {
                return 0;
            }
            return userArenaBattleRank.GetInt("now_point");
        }
    }

    public int arenaRegularCheckLastdate
    {
        get
        {
            if (userArenaBattleRank == null)
            {
                return 0;
            }
            return userArenaBattleRank.GetInt("regular_check_lastdate");
        }
    }

    public int arenaRegularBattleCount
    {
        get
        {
            if (userArenaBattleRank == null)
            {
                return 0;
            }
            return userArenaBattleRank.GetInt("regular_battle_count");
        }
    }

    public int arenaMaxPoint
    {
        get
        {
            return MasterArenaBattleRankModel.NeedPoint(arenaBattleRank);
        }
    }

    public bool isCoop
    {
        get
        {
            if (coopUserAction == null)
            {
                return false;
            }
            // The player counts as in a coop room only when the room id is positive.
            return coopUserAction.GetInt("room_id") > 0;
        }
    }

    public string coopToken
    {
        get
        {
            if (coopUserAction == null)
            {
                return string.Empty;
            }
            return coopUserAction.GetString("token");
        }
    }

    public int coopPartyNumber
    {
        get
        {
            if (coopUserAction == null)
            {
                return -1;
            }
            return coopUserAction.GetInt("party_number");
        }
    }

    public string coopTroops
    {
        get
        {
            if (coopUserAction == null)
            {
                return string.Empty;
            }
            return coopUserAction.GetString("troops");
        }
    }

    public string coopRoomKey
    {
        get
        {
            if (coopUserAction == null)
            {
                return string.Empty;
            }
            return coopUserAction.GetString("room_key");
        }
    }

    public int coopUserRoomId
    {
        get
        {
            if (coopUserAction == null)
            {
                return 0;
            }
            return coopUserAction.GetInt("user_room_id");
        }
    }

    public int coopMasterEventId
    {
        get
        {
            if (coopUserAction == null)
            {
                return 0;
            }
            return coopUserAction.GetInt("master_event_id");
        }
    }

    public int coopHelpMode
    {
        get
        {
            if (coopUserAction == null)
            {
                return -1;
            }
            return coopUserAction.GetInt("help_mode");
        }
    }

    public bool coopValidRoom
    {
        get
        {
            if (coopUserAction == null)
            {
                return false;
            }
            return coopUserAction.GetBool("valid_room");
        }
    }

    /// <summary>
    /// CP refills fully at 05:00 each day. With no status record it reports the master MAX_CP.
    /// </summary>
    public int coopNowCp
    {
        get
        {
            int maxCp = MasterDefineModel.GetValueToInt("MAX_CP");
            if (coopUserStatus == null)
            {
                return maxCp;
            }
            int nowCp = coopUserStatus.GetInt("now_cp");
            if (nowCp < maxCp)
            {
                DateTime date = XDate.GetDate(coopUserStatus.GetString("cp_lastdate"));
                DateTime lastUseDay = date.Date;
                DateTime nowDate = XDate.NowDate;
                DateTime nowDay = nowDate.Date;
                DateTime todayRefill = nowDay.AddHours(5.0);
                // If the last use was today before 05:00, the refill is today's 05:00. Otherwise
                // (an earlier day, or today after 05:00) it is 05:00 on the day after the last
                // use. For example, a last use yesterday at 23:00 and a check today at 06:00
                // return full. A last use today at 03:00 and a check at 04:00 return the stored
                // value.
                if (lastUseDay == nowDay && date < todayRefill)
                {
                    if (todayRefill < nowDate)
                    {
                        return maxCp;
                    }
                }
                else
                {
                    DateTime nextDayRefill = lastUseDay.AddDays(1.0).AddHours(5.0);
                    if (nextDayRefill < nowDate)
                    {
                        return maxCp;
                    }
                }
            }
            return nowCp;
        }
    }

    public int coopMeetCount
    {
        get
        {
            if (coopUserStatus == null)
            {
                return 0;
            }
            string meetIdsJson = coopUserStatus.GetString("meet_user_ids");
            if (meetIdsJson == string.Empty)
            {
                return 0;
            }
            // The list is parsed again on every call; nothing is cached.
            JsonObject jsonObject = new JsonObject(meetIdsJson);
            List<object> list = jsonObject.GetList();
            return list.Count;
        }
    }

    public string coopEndDate
    {
        get
        {
            if (coopUserAction == null)
            {
                return string.Empty;
            }
            return coopUserAction.GetString("end_date");
        }
    }

    public int loginTotalCount
    {
        get
        {
            if (userLogin == null)
            {
                return 0;
            }
            return userLogin.GetInt("total_count");
        }
    }

    public int loginReadCount
    {
        get
        {
            if (userLogin == null)
            {
                return 0;
            }
            return userLogin.GetInt("read_count");
        }
    }

    public bool isLoginReadSync
    {
        get
        {
            // True when there are logins the client has not yet read.
            return loginTotalCount > loginReadCount;
        }
    }

    public UserCasinoActionModel GetUserCasinoAction
    {
        get
        {
            return userCasinoAction;
        }
    }

    public int casinoType
    {
        get
        {
            if (userCasinoAction == null)
            {
                return 0;
            }
            return userCasinoAction.type;
        }
    }

    public int casinoStep
    {
        get
        {
            if (userCasinoAction == null)
            {
                return 0;
            }
            return userCasinoAction.step;
        }
    }

    public int casinoBet
    {
        get
        {
            if (userCasinoAction == null)
            {
                // Defaults to a bet of 1 when there is no casino action.
                return 1;
            }
            return userCasinoAction.bet;
        }
    }

    /// <summary>
    /// Each setter replaces its record wholesale. SetUserStatus and SetUserArenaBattleRank clear the
    /// cached values derived from theirs.
    /// </summary>
    public void SetUser(object data)
    {
        user = new JsonObject(data);
    }

    public void SetUserStatus(object data)
    {
        // The caches must be cleared before isMaxAp runs below. Otherwise the notification
        // decision would use the AP and level values of the previous record. The arena heal-time
        // cache is cleared here as well.
        userStatus = new JsonObject(data);
        nowApValue = null;
        maxApValue = null;
        lastApHealValue = null;
        lastApHealUnixTimeValue = null;
        levelValue = null;
        masterLevelNow = null;
        _arenaLastBpHeal = null;
        _arenaLastBpHealUnixTime = null;
        _helperUserIdList = null;
        // Cancels the AP-full notification when AP is already full, and otherwise schedules it
        // apMaxTimeSec seconds ahead.
        if (isMaxAp)
        {
            SingletonMonoBehaviour<GameManager>.Instance.CancelApNotification();
        }
        else
        {
            SingletonMonoBehaviour<GameManager>.Instance.SetApNotification(apMaxTimeSec);
        }
    }

    public void SetUserExtension(object data)
    {
        userExtension = new JsonObject(data);
    }

    public void SetUserLogin(object data)
    {
        userLogin = new JsonObject(data);
    }

    public void SetUserQuestAction(object data)
    {
        userQuestAction = new JsonObject(data);
    }

    public void SetUserArenaBattleRank(object data)
    {
        // Clears only the BP heal-time caches, which are the values derived from this record.
        userArenaBattleRank = new JsonObject(data);
        _arenaLastBpHeal = null;
        _arenaLastBpHealUnixTime = null;
    }

    public void SetCoopUserStatus(object data)
    {
        coopUserStatus = new JsonObject(data);
    }

    public void SetUserArenaAction(object data)
    {
        userArenaAction = new JsonObject(data);
    }

    public void SetUserDungeonAction(object data)
    {
        userDungeonAction = new JsonObject(data);
    }

    public void SetCoopUserAction(object data)
    {
        coopUserAction = new JsonObject(data);
    }

    public void SetUserCasinoAction(object data)
    {
        userCasinoAction = new UserCasinoActionModel(data);
    }

    /// <summary>
    /// Keys for locally saved client preferences, used by the properties below.
    /// </summary>
    private readonly string nameGameKey = "game_key";

    private readonly string nameSelectParty = "select_party";

    private readonly string nameSelectWorld = "select_world";

    private readonly string nameSelectDungeon = "select_dungeon";

    private readonly string nameSelectQuest = "select_quest";

    private readonly string nameSelectCoop = "select_coop";

    private readonly string namePageUserUnit = "page_user_unit";

    private readonly string nameBattleTactics = "battle_tactics";

    private readonly string nameSortForUnit = "sort_for_unit";

    public string gameKey
    {
        get
        {
            return LoadString(nameGameKey);
        }
        set
        {
            SaveString(nameGameKey, value);
        }
    }

    public int selectParty
    {
        get
        {
            return LoadInt(nameSelectParty, 0);
        }
        set
        {
            SaveInt(nameSelectParty, value);
        }
    }

    public int selectWorld
    {
        get
        {
            return LoadInt(nameSelectWorld, 0);
        }
        set
        {
            SaveInt(nameSelectWorld, value);
        }
    }

    public int selectDungeon
    {
        get
        {
            return LoadInt(nameSelectDungeon, 0);
        }
        set
        {
            SaveInt(nameSelectDungeon, value);
        }
    }

    public int selectCoop
    {
        get
        {
            return LoadInt(nameSelectCoop, 0);
        }
        set
        {
            SaveInt(nameSelectCoop, value);
        }
    }

    public int selectQuest
    {
        get
        {
            return LoadInt(nameSelectQuest, 0);
        }
        set
        {
            SaveInt(nameSelectQuest, value);
        }
    }

    public int pageUserUnit
    {
        get
        {
            return LoadInt(namePageUserUnit, 0);
        }
        set
        {
            SaveInt(namePageUserUnit, value);
        }
    }

    public int battleTactics
    {
        get
        {
            return LoadInt(nameBattleTactics, 0);
        }
        set
        {
            SaveInt(nameBattleTactics, value);
        }
    }

    public int sortForUnit
    {
        get
        {
            // Sort order defaults to 10 rather than 0 when nothing has been saved.
            return LoadInt(nameSortForUnit, 10);
        }
        set
        {
            SaveInt(nameSortForUnit, value);
        }
    }

    public int sortForUnitOrder
    {
        get
        {
            return LoadInt("sortForUnitSub", 0);
        }
        set
        {
            SaveInt("sortForUnitSub", value);
        }
    }

    public int optionBgmOff
    {
        get
        {
            return LoadInt("optionBgmOff", 0);
        }
        set
        {
            SaveInt("optionBgmOff", value);
        }
    }

    public int optionSeOff
    {
        get
        {
            return LoadInt("optionSeOff", 0);
        }
        set
        {
            SaveInt("optionSeOff", value);
        }
    }

    public int optionEffectOff
    {
        get
        {
            // Always reads 0, and the setter discards its value, so this option is not saved.
            return 0;
        }
        set
        {
        }
    }

    public int optionSpdOption
    {
        get
        {
            // Defaults to the fastest speed. The setter wraps values that are out of range to the
            // opposite end instead of clamping them: 3 becomes 0 and −1 becomes 2.
            return LoadInt("optionSpdOption", OPTION_SPD_MAX);
        }
        set
        {
            if (value > OPTION_SPD_MAX)
            {
                value = OPTION_SPD_MIN;
            }
            else if (value < OPTION_SPD_MIN)
            {
                value = OPTION_SPD_MAX;
            }
            SaveInt("optionSpdOption", value);
        }
    }

    /// <summary>
    /// Returns the next speed in the cycle 0 → 1 → 2 → 0 without saving it; the caller assigns it
    /// back.
    /// </summary>
    public int optionSpdOptionNext()
    {
        int next = optionSpdOption;
        next++;
        if (next > OPTION_SPD_MAX)
        {
            next = OPTION_SPD_MIN;
        }
        return next;
    }

    public int debugOptionAutoSpeed
    {
        get
        {
            return LoadInt("debugOptionAutoSpeed", 0);
        }
        set
        {
            SaveInt("debugOptionAutoSpeed", value);
        }
    }

    public bool isDebugOptionAutoSpeed
    {
        get
        {
            // Reads the same key as debugOptionAutoSpeed and is true for any positive value.
            return LoadInt("debugOptionAutoSpeed", 0) > 0;
        }
    }

    /// <summary>
    /// Appends the prefix to the page key, so each caller keeps its own saved page next to the
    /// shared pageUserUnit value.
    /// </summary>
    public int GetPageUserUnit(string prefex)
    {
        return LoadInt(namePageUserUnit + prefex, 0);
    }

    public void SetPageUserUnit(string prefex, int value)
    {
        SaveInt(namePageUserUnit + prefex, value);
    }

    /// <summary>
    /// Type 0 has no requirement. Types 41 and 42 need the coop event with the given id to be
    /// cleared, or cleared as MVP. Type 61 needs the player's level to be at least id. Any other
    /// type, or a coop event with no user record, gives false.
    /// </summary>
    public static bool CheckCondition(int type, int id = 0, int value = 0)
    {
        bool result = false;
        if (type == 0)
        {
            result = true;
        }
        else if (type == 41)
        {
            CoopUserEventModel coopUserEventModel = CoopUserEventModel.Find((CoopUserEventModel x) => x.coopMasterEventId == id);
            if (coopUserEventModel != null)
            {
                result = coopUserEventModel.isClear;
            }
        }
        else if (type == 42)
        {
            CoopUserEventModel coopUserEventModel2 = CoopUserEventModel.Find((CoopUserEventModel x) => x.coopMasterEventId == id);
            if (coopUserEventModel2 != null)
            {
                result = coopUserEventModel2.isMvpClear;
            }
        }
        else if (type == 61)
        {
            result = (myUser.level >= id);
        }
        return result;
    }

    /// <summary>
    /// Returns an empty string when the condition is already met. Otherwise it returns display text
    /// for the requirement. An unknown type, or a master event that can't be found, also gives an
    /// empty string.
    /// </summary>
    public static string GetConditionInfo(int type, int id = 0, int value = 0)
    {
        string result = string.Empty;
        if (!CheckCondition(type, id, value))
        {
            if (type == 0)
            {
                result = string.Empty;
            }
            else if (type == 41)
            {
                CoopMasterEventModel coopMasterEventModel = CoopMasterEventModel.Find((CoopMasterEventModel x) => x.id == id);
                result = ((coopMasterEventModel == null) ? string.Empty : ("レイドバトル\n「" + coopMasterEventModel.title + "」\nをクリア"));
            }
            else if (type == 42)
            {
                CoopMasterEventModel coopMasterEventModel2 = CoopMasterEventModel.Find((CoopMasterEventModel x) => x.id == id);
                result = ((coopMasterEventModel2 == null) ? string.Empty : ("レイドバトル\n「" + coopMasterEventModel2.title + "」\nをMVPでクリア"));
            }
            else if (type == 61)
            {
                result = "ユーザーレベル" + id + "以上";
            }
        }
        return result;
    }
}
