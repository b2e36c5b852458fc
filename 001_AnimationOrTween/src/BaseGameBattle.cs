/*
 * Holds the whole state of one battle in static fields: units, numbered int flags, text slots,
 * item lists and the set of units that have already acted this round. It also provides the
 * queries, turn flow and persistence built on that state. InitDungeonBegin or InitDungeon selects
 * an init object that builds the units. Turn code then picks actors through
 * GetExecuteDecisionList, runs their commands, and plays the events queued in battleEvents through
 * BattleEventProcess. Save writes the state to a local file as nested JSON that is then encrypted,
 * and Load and CheckInit read that file back. In co-op battles, damage and effect records queued
 * in battleSaves are merged and posted to the server.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class BaseGameBattle
{
    /// <summary>
    /// Every unit in the battle, on both sides. The GetUnitBy* queries filter this list on each
    /// call and return new lists.
    /// </summary>
    public static List<GameBattleUnit> units = new List<GameBattleUnit>();
    /// <summary>
    /// Backing store for the int flag properties below, keyed by fixed numbers. It is saved and
    /// restored whole by GenerateSave and Load.
    /// </summary>
    public static Dictionary<int, int> dataFlg = new Dictionary<int, int>();
    protected static Dictionary<int, string> textData = new Dictionary<int, string>();
    /// <summary>
    /// User item ids consumed in this battle, one entry per use, so the same id can appear several
    /// times.
    /// </summary>
    public static List<int> useItemList = new List<int>();
    /// <summary>
    /// User item ids usable in this battle, one entry per usable copy. InitDungeonBegin fills it
    /// and GenerateSave persists it.
    /// </summary>
    protected static List<int> possibleItemList = new List<int>();
    /// <summary>
    /// Init strategy used by GenerateNormalPlayerUnit and GenerateEnemyUnits. It keeps whatever
    /// InitDungeon last selected.
    /// </summary>
    private static BaseGameBattleInit baseGameBattleInit = new BaseGameBattleInit();
    protected static readonly string saveFilePath = "battle.txt";
    /// <summary>
    /// Event queue for the current action. ResetBattleEvent replaces it, and BattleEventProcess is
    /// handed it to play.
    /// </summary>
    public static List<GameBattleEvent> battleEvents = new List<GameBattleEvent>();
    public static List<GameBattleEvent> battleEvents2 = new List<GameBattleEvent>();
    /// <summary>
    /// Selects the init class in InitDungeon. Max has no case there, so passing it keeps the
    /// previously selected init object.
    /// </summary>
    public enum InitType
    {
        Normal = 0,
        Challenge = 1,
        Coop = 2,
        Rank = 3,
        RankUp = 4,
        Max
    }

    /// <summary>
    /// Rank, rank-up, challenge and co-op battles all use the party chosen in
    /// GameValue.selectParty. Only the remaining modes fall back to the user's dungeon party
    /// number.
    /// </summary>
    protected static int partyNumber
    {
        get
        {
            if (isRankBattle)
            {
                return GameValue.selectParty;
            }
            if (isRankUpBattle)
            {
                return GameValue.selectParty;
            }
            if (isChallengeBattle)
            {
                return GameValue.selectParty;
            }
            if (isCoopBattle)
            {
                return GameValue.selectParty;
            }

            return UserModel.myUser.dungeonPartyNumber;
        }
    }

    public static string token { get { return UserModel.myUser.questToken; } }
    /// <summary>
    /// Looked up again on every access by matching the user's current quest id.
    /// </summary>
    public static MasterQuestModel masterQuest
    {
        get
        {
            return MasterQuestModel.Find(x => x.id == UserModel.myUser.questNowId);
        }
    }

    public static UserPartyModel userParty
    {
        get
        {
            return UserPartyModel.GetByNumber(partyNumber);
        }
    }

    /// <summary>
    /// Boss messages exist only for normal battles (battleMode 1). Every other mode gets a new
    /// empty list, so callers can iterate without a null check.
    /// </summary>
    public static List<string> bossMessage
    {
        get
        {
            if (!isNormalBattle)
            {
                return new List<string>();
            }
            return MasterQuestMessageModel.GetTexts(masterQuest.id, phase);
        }
    }

    protected static string saveDirectory { get { return GameDefine.SavePath; } }
    /// <summary>
    /// The file name is encrypted and then URL-escaped so that it is a valid path segment. The
    /// directory comes from GameDefine.SavePath.
    /// </summary>
    protected static string savePath { get { return saveDirectory + "/" + WWW.EscapeURL(CustomString.EncryptString(saveFilePath)); } }

    // フラグ
    public static int turn { set { SetDataFlg(10, value); } get { return GetDataFlg(10); } }
    public static int _continueCount { set { SetDataFlg(11, value); } get { return GetDataFlg(11); } }
    public static int totalDamage { set { SetDataFlg(12, value); } get { return GetDataFlg(12); } } //Integer対応のため、値は存在しない情報
    public static int maxDamage { set { SetDataFlg(13, value); } get { return GetDataFlg(13); } }
    public static int totalEnemyDamage { set { SetDataFlg(14, value); } get { return GetDataFlg(14); } } //Integer対応のため、値は存在しない情報
    public static int maxEnemyDamage { set { SetDataFlg(15, value); } get { return GetDataFlg(15); } }
    public static int useItemCount { set { SetDataFlg(16, value); } get { return GetDataFlg(16); } }
    public static int useSkillCount { set { SetDataFlg(17, value); } get { return GetDataFlg(17); } }
    public static int useGuardCount { set { SetDataFlg(18, value); } get { return GetDataFlg(18); } }
    public static int useAttackCount { set { SetDataFlg(19, value); } get { return GetDataFlg(19); } }
    public static int phase { set { SetDataFlg(20, value); } get { return GetDataFlg(20); } }
    public static int phaseMax { set { SetDataFlg(21, value); } get { return GetDataFlg(21); } }
    public static int playerDeadCount { set { SetDataFlg(22, value); } get { return GetDataFlg(22); } }
    public static int turnMax { set { SetDataFlg(23, value); } get { return GetDataFlg(23); } }
    public static int bgm { set { SetDataFlg(24, value); } get { return GetDataFlg(24); } }
    public static int bossBgm { set { SetDataFlg(25, value); } get { return GetDataFlg(25); } }
    /// <summary>
    /// 1=通常,2=ランク,3=ランクアップ,10=ダンジョン,11=チャレンジ,50=協力
    /// </summary>
    public static int battleMode { set { SetDataFlg(26, value); } get { return GetDataFlg(26); } }
    public static int score { set { SetDataFlg(27, value); } get { return GetDataFlg(27); } }
    public static int rankBattleLead { set { SetDataFlg(28, value); } get { return GetDataFlg(28); } }
    /// <summary>
    /// Every int property above stores its value in dataFlg under a fixed key from 10 to 28. They
    /// are persisted along with dataFlg and wiped whenever Reset or Load replaces the dictionary.
    /// </summary>
    protected static void SetDataFlg(int key, int value)
    {
        dataFlg[key] = value;
    }

    /// <summary>
    /// A key that was never set reads as -1, not 0. For example, before Reset, battleMode is -1 and
    /// matches none of the mode codes, and turnMax is -1, so displayTurn shows no limit.
    /// </summary>
    protected static int GetDataFlg(int key)
    {
        int value = 0;
        if (dataFlg.TryGetValue(key, out value))
        {
            return value;
        }
        return -1;
    }

    // テキスト
    public static string battleBg { get { return GetText(10); } set { SetText(10, value); } }
    public static string battleToken { get { return GetText(11); } set { SetText(11, value); } }
    public static string enemyDisplayName { get { return GetText(12); } set { SetText(12, value); } }
    public static string enemyDisplayRank { get { return GetText(13); } set { SetText(13, value); } }
    protected static void SetText(int key, string value)
    {
        textData[key] = value;
    }

    /// <summary>
    /// Missing keys read as an empty string.
    /// </summary>
    protected static string GetText(int key)
    {
        return textData.ContainsKey(key) ? textData[key] : string.Empty;
    }

    /// <summary>
    /// Both opens and sectionCount go through masterDungeon, which matches the user's current
    /// dungeon id on every access.
    /// </summary>
    public static List<MasterQuestModel> opens { get { return masterDungeon.GetOpenQuest(); } }
    public static MasterDungeonModel masterDungeon
    {
        get
        {
            return MasterDungeonModel.Find(x => x.id == UserModel.myUser.dungeonNowId);
        }
    }

    public static int nowSection
    {
        get { return UserModel.myUser.dungeonNowSection; }
    }

    public static int sectionCount
    {
        get { return opens.Count; }
    }

    /// <summary>
    /// Builds the fade label from the current and maximum phase; for example, phase 2 of 5 ends in
    /// "2 / 5".
    /// </summary>
    public static string displayFadePhase
    {
        get
        {
            return "フェイズ　" + phase + " / " + phaseMax;
        }
    }

    /// <summary>
    /// フェイズの表示
    /// </summary>
    public static string displayPhase
    {
        get
        {
            if (isNormalBattle || isChallengeBattle)
            {
                // The phase is clamped to phaseMax for display. For example, phase 4 with phaseMax
                // 3 shows "3/3".
                return (phase <= phaseMax ? phase : phaseMax) + "/" + phaseMax;
            }
            else if (isRankUpBattle)
            {
                return string.Empty;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// ターン数の表示
    /// </summary>
    public static string displayTurn
    {
        get
        {
            // The limit is appended only when turnMax is positive. Turn 5 with turnMax 0 shows
            // "5"; with turnMax 10 it shows "5/10".
            return string.Empty + turn + (turnMax <= 0 ? string.Empty : "/" + turnMax);
        }
    }

    public static bool isBossPhase
    {
        get
        {
            // Reset sets bossBgm to 2, so by default the last phase counts as the boss phase. For
            // example, phase 3 with phaseMax 3 is true.
            return bossBgm > 0 && phase == phaseMax;
        }
    }

    public static bool isFirstPhase
    {
        get
        {
            return phase == 1;
        }
    }

    /// <summary>
    /// 通常戦闘かどうか
    /// </summary>
    public static bool isNormalBattle
    {
        get { return battleMode == 1; }
    }

    /// <summary>
    /// ランク戦闘かどうか
    /// </summary>
    public static bool isRankBattle
    {
        // Rank, rank-up, challenge and co-op checks accept either the stored mode code or the user
        // flag. Normal battle needs battleMode 1 exactly, and dungeon needs both the code and the
        // user flag.
        get { return battleMode == 2 || UserModel.myUser.isRankBattle; }
    }

    /// <summary>
    /// ランクアップ戦闘かどうか 昇格戦
    /// </summary>
    public static bool isRankUpBattle
    {
        get { return battleMode == 3 || UserModel.myUser.isRankUpBattle; }
    }

    /// <summary>
    /// ダンジョン戦闘かどうか 塔
    /// </summary>
    public static bool isDungeon
    {
        get { return battleMode == 10 && UserModel.myUser.isDungeon; }
    }

    /// <summary>
    /// チャレンジ 腕試し
    /// </summary>
    public static bool isChallengeBattle
    {
        get { return battleMode == 11 || UserModel.myUser.isChallengeBattle; }
    }
    /// <summary>
    /// チャレンジ 協力戦
    /// </summary>
    public static bool isCoopBattle
    {
        get { return battleMode == 50 || UserModel.myUser.isCoop; }
    }

    public static bool isContinue
    {
        get
        {
            // A negative maximum means continues are unlimited. With a maximum of 3, a continue
            // count of 2 allows another continue, and a count of 3 does not.
            return continueMaxCount < 0 || continueMaxCount > continueCount;
        }
    }

    public static bool isRankBattleLead
    {
        get
        {
            // Only a stored value of 1 counts; 0 and the unset value -1 both read as false.
            return rankBattleLead == 1 ? true : false;
        }
    }

    public static int continueCount
    {
        get { return UserModel.myUser.dungeonContinueCount; }
    }

    /// <summary>
    /// コンティニューの上限数 ダンジョンはratio, 協力戦は無条件  < 0  = 無限
    /// </summary>
    public static int continueMaxCount
    {
        get
        {
            // Co-op battles always report -1, which isContinue treats as unlimited. Other modes
            // take the limit from the dungeon master's continueMode.
            if (isCoopBattle)
            {
                return -1;
            }
            return masterDungeon.continueMode;
        }
    }

    public static void Reset()
    {
        // The collections are replaced before any flag is assigned, because the flag setters write
        // into dataFlg and textData. Replacing them afterward would discard the defaults set here.
        units = new List<GameBattleUnit>();
        useItemList = new List<int>();
        possibleItemList = new List<int>();
        dataFlg = new Dictionary<int, int>();
        textData = new Dictionary<int, string>();
        turn = 1;
        _continueCount = 0;
        maxDamage = 0;
        totalDamage = 0;
        maxEnemyDamage = 0;
        totalEnemyDamage = 0;
        useItemCount = 0;
        useSkillCount = 0;
        useGuardCount = 0;
        useAttackCount = 0;
        // Phase starts at 0, so isFirstPhase stays false until phase is advanced.
        phase = 0;
        phaseMax = 0;
        playerDeadCount = 0;
        turnMax = 0;
        battleBg = "bg_1";
        battleToken = string.Empty;
        bgm = 1;
        bossBgm = 2;
        // Mode 0 matches none of the mode codes, so the mode checks rely only on the UserModel
        // flags until a mode is assigned.
        battleMode = 0;
        score = 0;
        rankBattleLead = 0;
        ClearBattleActionEndUnit();
    }

    public static void InitDungeonBegin()
    {
        // An existing non-empty save file resumes that battle. Otherwise a fresh dungeon battle is
        // built and saved at once. In both cases the helper selection is cleared afterwards.
        if (CheckInit())
        {
            Load();
        }
        else
        {
            Reset();
            battleMode = 10;
            // Only stacks with a positive count whose master item is usable in battle are
            // considered.
            List<UserItemModel> items = UserItemModel.FindAll(x => x.count > 0 && x.masterItem.isBattle);
            List<int> work = new List<int>();
            foreach (var userItem in items)
            {
                for (int i = 0; i < userItem.count; i++)
                {
                    // Caps copies per master item id at masterDungeon.item_mode, counted across
                    // every stack of that item. With item_mode 2 and a stack of 5, two copies of
                    // that stack's user item id are added; a second stack of the same item adds
                    // none. The break leaves only the current stack's loop.
                    if (work.FindAll(x => x == userItem.masterItemId).Count < masterDungeon.item_mode)
                    {
                        work.Add(userItem.masterItemId);
                        possibleItemList.Add(userItem.id);
                    }
                    else
                    {
                        break;
                    }
                }
            }


            GenerateNormalPlayerUnit();
            Save();
        }
        GameUnitModel.ResetHelper();
        GameValue.selectHelper = -1;
    }



    /// <summary>
    /// Replaces the stored init strategy and runs its Init. The later GenerateNormalPlayerUnit and
    /// GenerateEnemyUnits calls go to whichever strategy was stored last.
    /// </summary>
    public static void InitDungeon(InitType type)
    {
        switch (type)
        {
            case InitType.Normal: baseGameBattleInit = new BaseGameBattleInit(); break;
            case InitType.Challenge: baseGameBattleInit = new GameBattleInitChallenge(); break;
            case InitType.Coop: baseGameBattleInit = new GameBattleInitCoop(); break;
            case InitType.Rank: baseGameBattleInit = new GameBattleInitRank(); break;
            case InitType.RankUp: baseGameBattleInit = new GameBattleInitRankup(); break;
        }
        baseGameBattleInit.Init();
    }

    public static void InitDungeon(InitType type, CoopMasterEventModel coopMasterEvent)
    {
        switch (type)
        {
            case InitType.Normal: baseGameBattleInit = new BaseGameBattleInit(); break;
            case InitType.Challenge: baseGameBattleInit = new GameBattleInitChallenge(); break;
            case InitType.Coop: baseGameBattleInit = new GameBattleInitCoop(); break;
            case InitType.Rank: baseGameBattleInit = new GameBattleInitRank(); break;
            case InitType.RankUp: baseGameBattleInit = new GameBattleInitRankup(); break;
        }
        baseGameBattleInit.Init(coopMasterEvent);
    }

    /// <summary>
    /// Reloads the saved battle, forces dungeon mode (10) and writes the file back.
    /// </summary>
    public static void InitDungeonNormalForEnd()
    {
        Load();
        battleMode = 10;
        Save();

    }

    public static void GenerateNormalPlayerUnit()
    {
        baseGameBattleInit.GenerateNormalPlayerUnit();
    }


    public static void GenerateEnemyUnits()
    {
        baseGameBattleInit.GenerateEnemyUnits();
    }

    /// <summary>
    /// Accumulates the running total and keeps the largest single hit. For example, hits of 30 then
    /// 50 give a total of 80 and a max of 50.
    /// </summary>
    public static void SetDamage(int damage)
    {
        totalDamage += damage;
        if (maxDamage < damage)
        {
            maxDamage = damage;
        }
    }

    public static void SetDamageForEnemy(int damage)
    {
        totalEnemyDamage += damage;
        if (maxEnemyDamage < damage)
        {
            maxEnemyDamage = damage;
        }
    }

    public static List<GameBattleUnit> GetUnitByAlive()
    {
        // Each GetUnitBy* query filters units afresh, so results reflect current alive or dead
        // state but are not live views.
        return units.FindAll(x => { bool val = true; return x.isAlive == val; });
    }

    public static List<GameBattleUnit> GetUnitByPlayersAndHelper()
    {
        // Filters on isPlayer, whereas GetUnitByPlayers matches unitType 1 only and the helper
        // queries match unitType 2.
        return units.FindAll(x => x.isPlayer);
    }

    public static List<GameBattleUnit> GetUnitByPlayers()
    {
        return units.FindAll(x => x.unitType == 1);
    }

    public static List<GameBattleUnit> GetUnitByAlivePlayers()
    {
        return units.FindAll(x => { bool val = true; return x.isPlayer && x.isAlive == val; });
    }

    public static List<GameBattleUnit> GetUnitByDeadPlayers()
    {
        return units.FindAll(x => { bool val = true; return x.isPlayer && x.isDead == val; });
    }

    public static GameBattleUnit GetUnitByHelper()
    {
        // Returns the first unitType 2 unit, or null if there is none.
        return units.Find(x => x.unitType == 2);
    }

    public static List<GameBattleUnit> GetUnitByHelpers()
    {
        return units.FindAll(x => x.unitType == 2);
    }

    public static List<GameBattleUnit> GetUnitByEnemies()
    {
        return units.FindAll(x => x.isEnemy);
    }

    public static List<GameBattleUnit> GetUnitByAliveEnemies()
    {
        return units.FindAll(x => { bool val = true; return x.isEnemy && x.isAlive == val; });
    }

    public static List<GameBattleUnit> GetUnitByDeadEnemies()
    {
        return units.FindAll(x => { bool val = true; return x.isEnemy && x.isDead == val; });
    }

    /// <summary>
    /// Targets 1 and 3 pick the side opposite to the isEnemy flag, while targets 2 and 4 pick the
    /// side the flag names. Targets 6 to 8 add one random unit, which is null when nobody
    /// qualifies. Target 5 and unknown codes give an empty list.
    /// </summary>
    public static List<GameBattleUnit> GetUnitsByTarget(int target, bool isEnemy)
    {
        List<GameBattleUnit> returnUnits = new List<GameBattleUnit>();

        // 敵 or 味方 1体
        if (target == 1)
        {
            returnUnits = !isEnemy ? GetUnitByEnemies() : GetUnitByPlayersAndHelper();
        }
        // 敵 or 味方 全員
        else if (target == 2)
        {
            returnUnits = isEnemy ? GetUnitByEnemies() : GetUnitByPlayersAndHelper();
        }
        // 敵 or 味方 1体生存
        else if (target == 3)
        {
            returnUnits = !isEnemy ? GetUnitByAliveEnemies() : GetUnitByAlivePlayers();
        }
        // 敵 or 味方 全員生存
        else if (target == 4)
        {
            returnUnits = isEnemy ? GetUnitByAliveEnemies() : GetUnitByAlivePlayers();
        }
        // 敵 or 味方 全員 進行不能アクション
        else if (target == 5)
        {
        }
        // 敵 or 味方 1体ランダム
        else if (target == 6)
        {
            returnUnits.Add(GetRandUnitForAlive(isEnemy));
        }
        // 自身 生存者から
        else if (target == 7)
        {
            // Passing true to GetRandUnitForAlive makes GetUnitsByTarget(1, true) return players
            // and helpers, so this picks a random alive unit from that side.
            returnUnits.Add(GetRandUnitForAlive(true));
        }
        // 全味方から生存者
        else if (target == 8)
        {
            returnUnits.Add(GetRandAllUnitForAlive());
        }

        return returnUnits;
    }

    /// <summary>
    /// Returns null when the target list is empty. For targets 6 to 8 the single entry itself can
    /// already be null.
    /// </summary>
    public static GameBattleUnit GetRandUnitForTarget(int target, bool isEnemy)
    {
        List<GameBattleUnit> targetUnits = GetUnitsByTarget(target, isEnemy);
        if (targetUnits.Count < 1)
        {
            return null;
        }
        return targetUnits[UnityEngine.Random.Range(0, targetUnits.Count)];
    }

    public static GameBattleUnit GetRandUnitForAlive(bool isEnemy = true)
    {
        // Target code 1 returns the side opposite to isEnemy, so the default true draws from
        // players and helpers.
        List<GameBattleUnit> targetUnits = GetUnitsByTarget(1, isEnemy);
        targetUnits = targetUnits.FindAll(x => { bool val = true; return x.isAlive == val; });
        if (targetUnits.Count < 1)
        {
            return null;
        }
        return targetUnits[UnityEngine.Random.Range(0, targetUnits.Count)];
    }

    public static GameBattleUnit GetRandUnitForDead(bool isEnemy = true)
    {
        List<GameBattleUnit> targetUnits = GetUnitsByTarget(1, isEnemy);
        targetUnits = targetUnits.FindAll(x => { bool val = true; return x.isDead == val; });
        if (targetUnits.Count < 1)
        {
            return null;
        }
        return targetUnits[UnityEngine.Random.Range(0, targetUnits.Count)];
    }

    public static GameBattleUnit GetRandAllUnitForAlive()
    {
        // Pools alive units from both sides and picks one uniformly. Returns null if no unit is
        // alive.
        List<GameBattleUnit> targetUnits = new List<GameBattleUnit>(GetUnitByAlivePlayers());
        targetUnits.AddRange(GetUnitByAliveEnemies());
        if (targetUnits.Count < 1)
        {
            return null;
        }
        return targetUnits[UnityEngine.Random.Range(0, targetUnits.Count)];
    }

    /// <summary>
    /// Targets 1 and 2 add one random dead unit, which is null when none exists, from the opposite
    /// and same side respectively. Targets 3 and 4 return every dead unit of the opposite or same
    /// side. Codes 5 to 8 give an empty list.
    /// </summary>
    public static List<GameBattleUnit> GetDeadUnitsByTarget(int target, bool isEnemy)
    {
        List<GameBattleUnit> returnUnits = new List<GameBattleUnit>();

        // 敵 or 味方 1体
        if (target == 1)
        {
            returnUnits.Add(GetRandUnitForDead(isEnemy));
        }
        else if (target == 2)
        {
            returnUnits.Add(GetRandUnitForDead(!isEnemy));
        }
        else if (target == 3)
        {
            returnUnits = !isEnemy ? GetUnitByDeadEnemies() : GetUnitByDeadPlayers();
        }
        else if (target == 4)
        {
            returnUnits = isEnemy ? GetUnitByDeadEnemies() : GetUnitByDeadPlayers();
        }
        else if (target == 5)
        {
        }
        else if (target == 6)
        {
        }
        else if (target == 7)
        {
        }
        else if (target == 8)
        {
        }

        return returnUnits;
    }

    public static bool CheckAppearEnemy()
    {
        return GetUnitByEnemies().Count > 0;
    }

    public static bool CheckPlayerWin()
    {
        // Also true when no enemy has been spawned yet; CheckAppearEnemy distinguishes that case.
        return GetUnitByAliveEnemies().Count < 1;
    }

    /// <summary>
    /// In rank and rank-up battles with a turn limit set, running past turnMax also counts as a loss,
    /// even with players alive.
    /// </summary>
    public static bool CheckPlayerLose()
    {
        bool isLose = GetUnitByAlivePlayers().Count < 1;
        if (!isLose)
        {
            if (isRankBattle || isRankUpBattle)
            {
                // For example, with turnMax 10, reaching turn 11 ends the battle as a loss.
                return turnMax > 0 && turn > turnMax;
            }
        }
        return isLose;
    }

    public static bool CheckClear()
    {
        // Rank battles end as soon as every enemy is down. Other modes also need the last phase,
        // so winning phase 2 of 3 is not a clear.
        if (isRankBattle || isRankUpBattle)
        {
            return CheckPlayerWin();
        }
        return CheckPlayerWin() && phase >= phaseMax;
    }

    public static int GetUseItemCount(int userItemId)
    {
        // Remaining stock is the stored count minus recorded uses minus copies units currently
        // hold. For example, 5 owned, 2 used and 1 held gives 2.
        int count = UserItemModel.Find(x => x.id == userItemId).count;
        int useCount = useItemList.FindAll(x => x == userItemId).Count;
        int nowUseCount = 0;
        foreach (var unit in units)
        {
            nowUseCount += unit.GetCountForItem(userItemId);
        }
        return count - useCount - nowUseCount;
    }

    // 以下はセーブ対象
    public static List<int> GetPossibleItems()
    {
        return possibleItemList;
    }

    public static List<int> GetUseItems()
    {
        return useItemList;
    }

    public static void AddUseItems(int id)
    {
        useItemList.Add(id);
    }

    // こっちはゲートで使用する情報
    public static List<GameItemModel> GetBattleItems()
    {
        // Groups the usable user item ids by master item, adds recorded uses to matching groups,
        // then drops groups with no count left. Used ids whose master item is not in the usable
        // list are ignored.
        List<GameItemModel> items = new List<GameItemModel>();
        // 使える情報
        foreach (var id in GetPossibleItems())
        {
            UserItemModel item = UserItemModel.Find(x => x.id == id);
            GameItemModel model = items.Find(x => x.masterItemId == item.masterItemId);
            if (model == null)
            {
                model = new GameItemModel();
                model.SettingId(item.masterItemId);
                model.AddPossible(id);
                items.Add(model);
            }
            else
            {
                model.AddPossible(id);
            }
        }

        // 使用済み情報
        foreach (var id in GetUseItems())
        {
            UserItemModel item = UserItemModel.Find(x => x.id == id);
            GameItemModel model = items.Find(x => x.masterItemId == item.masterItemId);
            if (model != null)
            {
                model.AddUse(id);
            }
        }
        items.RemoveAll(x => x.count <= 0);
        return items;
    }

    public static GameItemModel GetBattleItem(int userItemId)
    {
        // Rebuilds the full item list on every call, then matches on each group's saved user item
        // id.
        List<GameItemModel> items = GetBattleItems();
        return items.Find(x => x.GetSaveUserItemId() == userItemId);
    }

    public static UIAtlas bgAtlas
    {
        // Creates the atlas named by battleBg on each access.
        get { return GameCore.instance.CreateAtlas(BaseGameBattle.battleBg, false).GetComponent<UIAtlas>(); }
    }

    public static void PlayBgm()
    {
        // Plays bossBgm during the boss phase and bgm otherwise, so calling it again after a phase
        // change switches tracks.
        SoundManager.Instance.PlayBGM(isBossPhase ? bossBgm : bgm);
    }

    public static bool isTutorial
    {
        get { return UserModel.myUser.isTutorial; }
    }

    public static void ResetBattleEvent()
    {
        battleEvents = new List<GameBattleEvent>();
    }

    /// <summary>
    /// Builds the action order: alive players in list order, then alive enemies shuffled on every
    /// pass. Only the first pass removes units that already acted this round. Dead units' ids are
    /// first pruned from that set. Without oneTurnOnly, passes repeat until more than minUnit units
    /// are gathered. For example, with minUnit 1, three alive units and two already acted, pass one
    /// adds 1 and pass two adds all 3, giving 4.
    /// </summary>
    public static List<GameBattleUnit> GetExecuteDecisionList(int minUnit, bool oneTurnOnly = false)
    {
        int index = 0;
        List<GameBattleUnit> returnUnits = new List<GameBattleUnit>();
        List<GameBattleUnit> deadList = new List<GameBattleUnit>(units.FindAll(x => x.isDead));
        while (returnUnits.Count <= minUnit)
        {
            List<GameBattleUnit> players = GetUnitByAlivePlayers();
            List<GameBattleUnit> enemies = GetUnitByAliveEnemies();
            enemies = CustomList.Shuffle<GameBattleUnit>(enemies);
            players.AddRange(enemies);
            if (index == 0)
            {
                foreach (var item in deadList)
                {
                    if (battleActionEndUnit.Contains(item.id))
                    {
                        battleActionEndUnit.Remove(item.id);
                    }
                }
                foreach (var deleteUnitId in battleActionEndUnit)
                {
                    players.RemoveAll(x => x.id == deleteUnitId);
                }
            }
            foreach (var unit in players)
            {
                returnUnits.Add(unit);
            }
            index++;
            if (oneTurnOnly)
            {
                break;
            }
        }
        return returnUnits;
    }

    public static bool IsTurnEnd()
    {
        // The round is over once every alive unit is in the acted set, which makes the first-pass
        // list empty.
        List<GameBattleUnit> returnUnits = GetExecuteDecisionList(1, true);
        if (returnUnits.Count <= 0)
        {
            return true;
        }
        return false;
    }
    public static GameBattleUnit ExecuteDecisionUnit()
    {
        // Players come before enemies, so every remaining player acts before any enemy. The next
        // enemy is random because the enemy list is reshuffled.
        List<GameBattleUnit> returnUnits = GetExecuteDecisionList(1, true);

        bool clear = returnUnits.Count <= 0;
        // An empty list starts a new round: the acted set is cleared and the order is rebuilt. At
        // least one unit must be alive, because the first entry is read without a check.
        if (clear)
        {
            ClearBattleActionEndUnit();
            returnUnits = GetExecuteDecisionList(1, true);
        }
        return returnUnits[0];
    }

    public static void ExecuteBattleUnitAction(GameBattleUnit battleUnit)
    {
        // Guard and charge are applied before the command runs, so they are already in effect for
        // that same action.
        BattleCommandProcess process = new BattleCommandProcess(battleUnit);
        process.SetGuardToBattleUnit();
        process.SetChargeToBattleUnit();
        process.ExecuteCommandAction();
    }

    public static void ExecuteBattleAction(GameBattleUnit battleUnit)
    {
        // The event queue and footer text are cleared first so this action's events play on their
        // own. The command is reset only after the action has run.
        ResetBattleEvent();
        BattleAction.Instance.UpdateFootText(string.Empty);
        ExecuteBattleUnitAction(battleUnit);
        battleUnit.ResetCommand();
    }

    public static void BattleTurnEndProcess(bool enemy)
    {
        // Win, clear and lose are evaluated once before the loop, so every unit is judged against
        // the same outcome.
        List<GameBattleUnit> battleUnits = GetUnitByAlive();
        bool isClear = CheckClear();
        bool isWin = CheckPlayerWin();
        bool isLose = CheckPlayerLose();
        foreach (var battleUnit in battleUnits)
        {
            // Units on the other side only get their HP and MP display refreshed.
            if (battleUnit.isEnemy != enemy)
            {
                battleUnit.reference.UpdateRightNowUnit(battleUnit.nowHp, battleUnit.nowMp, 0, battleUnit.isEnemy);
                continue;
            }

            ResetBattleEvent();
            if (isWin)
            {
                // On a win, per-phase MP recovery still applies. Turn-end effects are then skipped
                // once the battle is cleared or lost.
                battleUnit.ExecuteAutoMpRecoverForPhase();
            }

            if (isClear || isLose)
            {
                continue;
            }

            GameBattleEffect.ExecuteTurnEndEffect(battleUnit);//効果時間の計算
            GameBattleEffect.ExecuteBattleEnd(battleUnit); //割り込み効果の適応
            battleUnit.ExecuteAutoMpRecover(); //スキル的なMPの回復
            battleUnit.ResetCommand(); //スキルを止める
            battleUnit.reference.CommandAfterMpRecovery(1);//四角い実行中のを外す
            if (!isCoopBattle)
            {
                GameBattleEvent.AddUpdateRightNowUnit(battleUnit);
            }

            // Each unit's turn-end events are played separately, right after that unit's
            // processing.
            BattleEventProcess process = new BattleEventProcess();
            process.ExecuteBattleEventAction(battleEvents);
        }
        ResetBattleEvent();
    }


    public static void StatusEffectUnit(GameBattleUnit battleUnit)
    {
        // The effect list is copied so that RemoveEffect can run while the copy is being iterated.
        // In each entry, key 2 is the effect type and key 4 is its second value.
        List<Dictionary<int, int>> effects = new List<Dictionary<int, int>>(battleUnit.GetEffects());
        if (effects != null && !battleUnit.isDead)
        {
            foreach (var effect in effects)
            {
                int type = effect[2]; //種類
                int val2 = effect[4]; //数値2

                // 毒はなし
                if (type == GameValue.effectPoison)
                {
                }
                // 睡眠
                else if (type == GameValue.effectSleep)
                {
                    // Sleep ends with a chance given by the effect's second value. Poison is
                    // deliberately not handled here.
                    if (GameBattleCal.RandHit(val2))
                    {
                        battleUnit.isReleaseSleep = true;
                        battleUnit.RemoveEffect(effect);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs a whole round in one pass as a coroutine. Enemies first clear their commands and choose
    /// new ones through AI. Then every alive unit acts, players first, with its events played
    /// together with an end-of-action event.
    /// </summary>
    public static IEnumerator ExecuteMultiBattleAction()
    {
        ResetBattleEvent();
        BattleAction.Instance.UpdateFootText(string.Empty);
        // まとめに行動時間を満たしているユニットを利用する
        List<GameBattleUnit> battleUnits = GetUnitByAlivePlayers();
        battleUnits.AddRange(GetUnitByAliveEnemies());
        foreach (var battleUnit in battleUnits)
        {
            if (battleUnit.isEnemy)
            {
                battleUnit.ResetCommand();
                battleUnit.ExecuteAI();
            }
        }

        foreach (var battleUnit in battleUnits)
        {
            ExecuteBattleUnitAction(battleUnit);
            if (battleUnit.isAction)
            {
                battleUnit.ExecuteAutoMpRecoverForPhase();
            }

            BattleEventProcess process = new BattleEventProcess();
            GameBattleEvent eve = GameBattleEvent.EventEnd(battleUnit);
            process.ExecuteBattleEventAction(battleEvents, eve);
            ResetBattleEvent();
        }

        foreach (var battleUnit in battleUnits)
        {
            // Turn-end effects are skipped for everyone once either side has won, but the outcome
            // is rechecked for each unit.
            if (CheckPlayerWin())
            {
                continue;
            }
            if (CheckPlayerLose())
            {
                continue;
            }
            GameBattleEffect.ExecuteTurnEndEffect(battleUnit);
            GameBattleEffect.ExecuteBattleEnd(battleUnit); //効果時間の計算
            battleUnit.ResetCommand(); //スキルを止める
        }

        // A cleared battle empties the acted set so the next battle starts a new round.
        if (CheckClear())
        {
            ClearBattleActionEndUnit();
        }
        yield return null;

        // Queues the turn-end event, sends co-op records, queues a wait, then writes the local
        // save file.
        GameBattleEvent.AddTurnEnd();
        yield return AsyncBattleSave();
        GameBattleEvent.AddWaitText();
        Save();
    }

    public static bool isDebugEffect = false;

    public static List<Dictionary<string, int>> battleSaves = new List<Dictionary<string, int>>();
    /// <summary>
    /// Only runs in co-op battles with records queued. It merges them, encodes them as JSON,
    /// encrypts and URL-escapes the result, and posts it to the battle_server/execute scene.
    /// </summary>
    public static IEnumerator AsyncBattleSave()
    {
        if (!isCoopBattle)
        {
            yield break;
        }
        if (CustomList.IsEmpty<Dictionary<string, int>>(battleSaves))
        {
            yield break;
        }
        Dictionary<string, int> temp = null;
        // Iterates a copy so that merged entries can be removed from battleSaves. Consecutive
        // entries with the same type, id and is_enemy that both carry "value" are summed into the
        // first. For example, damage 100 and then 50 on the same enemy become one entry of 150.
        // Effect records have no "value" and are never merged.
        foreach (var datas in battleSaves.ToArray())
        {
            if (temp == null)
            {
                temp = datas;
                continue;
            }
            if (temp["type"] == datas["type"] && temp["id"] == datas["id"] &&
                temp["is_enemy"] == datas["is_enemy"] && temp.ContainsKey("value") && datas.ContainsKey("value"))
            {
                temp["value"] += datas["value"];
                battleSaves.Remove(datas);
            }
            else
            {
                temp = datas;
            }
        }
        string data = JsonObject.JsonEncode(battleSaves);
        data = CustomString.EncryptString(data);
        data = WWW.EscapeURL(data);

        // The queue is emptied before the request is sent, so records are not kept for a retry if
        // the call fails.
        battleSaves.Clear();
        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "battle_server/execute");
        gameApi.AddParam("game_key", GameValue.gameKey);
        gameApi.AddParam("data", data);
        yield return GameCore.instance.StartCoroutine(CommonController.ExecuteAndNowLoad(gameApi));
        JsonObject result = CommonController.CheckErrorStatusAndMaintenance(gameApi, 0, false);
        if (result == null)
        {
            yield break;
        }
        yield return null;
    }

    /// <summary>
    /// Fetches the co-op battle state from the battle_server/async scene and applies user actions
    /// and master data. If isHpSet is true, it also applies each enemy's HP. It then ends the
    /// battle or calls back.
    /// </summary>
    public static IEnumerator AsyncBattleServer(GameCore.CallbackAndParam callback = null, bool isHpSet = false)
    {
        GameApi gameApi = new GameApi();
        gameApi.AddParam("scene", "battle_server/async");
        gameApi.AddParam("game_key", GameValue.gameKey);
        bool isSuccess = false;
        // Enemies are matched only against units that were alive when the call started.
        List<GameBattleUnit> battleUnit = GetUnitByAlive();
        while (!isSuccess)
        {
            GameCore.instance.StartCoroutine(gameApi.Execute());
            while (!gameApi.isDone)
            {
                yield return null;
            }
            JsonObject result = null;
            try
            {
                result = CommonController.StringToJsonObject(gameApi.isError, ref gameApi.result);
                // A false status is turned into an exception, so it takes the same path as any
                // parse or apply failure. That path swallows the error, leaving result null or
                // partly applied.
                if (!result.GetBool("status"))
                {
                    throw new UnityException();
                }
                UserModel.myUser.SetCoopUserAction(result.GetObject("coop_user_action"));
                GameValue.SetDataForMaster(result); //マスターデータ入れ直し

                List<object> objects = result.GetList("enemies_status");
                foreach (var object_ in objects)
                {
                    JsonObject job = new JsonObject(object_);
                    GameBattleUnit unit = battleUnit.Find(x => { bool isEnemy = true; return x.id == job.GetInt("id") && x.isEnemy == isEnemy; });
                    if (unit != null)
                    {
                        if (isHpSet)
                        {
                            unit.SetHp(job.GetInt("now_hp"));
                            unit.reference.UpdateRightNowUnit(unit.nowHp, unit.nowMp, 0, true);
                        }

                        // For every matched enemy, queued events with action id 0 replay their
                        // text and sound effect.
                        foreach (var item in BaseGameBattle.battleEvents)
                        {
                            int battleId = item.actionId;
                            if (battleId == 0)
                            {
                                item.DisplayText();
                                item.PlaySE();
                            }
                        }
                        bool isDead = unit.isDead;
                        if (isDead)
                        {
                            unit.reference.UpdateDeadUnit(isDead);
                        }
                    }
                }
                isSuccess = true;
            }
            catch
            {
                isSuccess = true;
            }
            // A clear shows result 1, and a co-op end time already past shows result 2. Otherwise
            // the callback runs, and it can receive a null result after a failure.
            if (BaseGameBattle.CheckClear())
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(1));
            }
            else if (XDate.GetRemainedTime(UserModel.myUser.coopEndDate) < 0)
            {
                GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().Result(2));
            }
            else
            {
                if (callback != null)
                {
                    callback(result);
                }
            }
            if (!isSuccess)
            {
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// Damage records are type 1 and carry "value", which lets AsyncBattleSave merge them. Outside
    /// co-op nothing is queued.
    /// </summary>
    public static void SetServerSaveForDamage(int id, bool isEnemy, int value)
    {
        if (!isCoopBattle)
        {
            return;
        }
        Dictionary<string, int> data = new Dictionary<string, int>();
        data.Add("type", 1);
        data.Add("id", id);
        data.Add("is_enemy", isEnemy ? 1 : 0);
        data.Add("value", value);
        battleSaves.Add(data);
    }

    /// <summary>
    /// Effect records are type 2 and carry an effect status id instead of "value", so they are sent
    /// one by one.
    /// </summary>
    public static void SetServerSaveForEffect(int id, bool isEnemy, int master_effect_status_id)
    {
        if (!isCoopBattle)
        {
            return;
        }
        Dictionary<string, int> data = new Dictionary<string, int>();
        data.Add("type", 2);
        data.Add("id", id);
        data.Add("is_enemy", isEnemy ? 1 : 0);
        data.Add("master_effect_status_id", master_effect_status_id);
        battleSaves.Add(data);
    }

    /// <summary>
    /// Ids of units that have acted in the current round. It is consulted by
    /// GetExecuteDecisionList, cleared when a round or battle ends, and persisted under save key 7.
    /// </summary>
    protected static List<int> battleActionEndUnit = new List<int>();
    public static void AddBattleActionEndUnit(GameBattleUnit battleUnit)
    {
        // Null units and ids already in the set are ignored, so each unit is counted once per
        // round.
        if (battleUnit == null)
        {
            return;
        }
        if (battleActionEndUnit.Contains(battleUnit.id))
        {
            return;
        }
        battleActionEndUnit.Add(battleUnit.id);
    }

    public static void ClearBattleActionEndUnit()
    {
        battleActionEndUnit.Clear();
    }

    public static int ActionEndCount
    {
        get { return battleActionEndUnit.Count; }
    }

    /// <summary>
    /// AddUpdateText queues the text followed by a wait; the NonWait variant queues only the text.
    /// </summary>
    public static void AddUpdateText(string text)
    {
        GameBattleEvent.AddDisplayText(text);
        GameBattleEvent.AddWaitText();
    }

    public static void AddUpdateTextNonWait(string text)
    {
        GameBattleEvent.AddDisplayText(text);
    }

    public static void ActionForDamage(GameBattleUnit targetUnit, GameBattleUnit attacker, int damage, string addDetail = "", bool isCritical = false,
        bool isWeak = false, bool isDefence = false, int element = 1, int animId = 0, float time = 0f, bool isDead = false, int count = 0)
    {
        GameBattleEvent.AddActionForDamage(targetUnit, attacker, damage, addDetail, isCritical,
            isWeak, isDefence, element, animId, time, isDead, count);
    }

    public static void ActionForDead(GameBattleUnit targetUnit, GameBattleUnit attacker = null)
    {
        GameBattleEvent.AddActionForDead(targetUnit, attacker);
    }

    public static void ActionForRevive(GameBattleUnit targetUnit)
    {
        GameBattleEvent.AddActionForRevive(targetUnit);
    }

    public static void ActionForHeal(GameBattleUnit targetUnit, int damage)
    {
        GameBattleEvent.AddActionForHeal(targetUnit, damage);
    }

    public static void ActionForHealMp(GameBattleUnit targetUnit, int damage)
    {
        GameBattleEvent.AddActionForHealMp(targetUnit, damage);
    }

    /// <summary>
    /// Queues an MP bar update that animates from startValue to endValue.
    /// </summary>
    public static void ActionForHealMpLight(GameBattleUnit targetUnit, int damage, int startValue, int endValue)
    {
        GameBattleEvent.AddUpdateAsyncMp(targetUnit, startValue, endValue);
    }

    public static void AddPlayStEffect(GameBattleUnit targetUnit, string text)
    {
        GameBattleEvent.AddPlayStEffect(targetUnit, text);
    }

    public static void AddPlayUnitStEffect(GameBattleUnit targetUnit, MasterEffectStatusModel effectStatus, int exted = 0)
    {
        GameBattleEvent.AddPlayUnitStEffect(targetUnit, effectStatus, exted);
    }

    public static void RemovePlayUnitStEffect(GameBattleUnit targetUnit, Dictionary<int, int> effects, bool isDead = false)
    {
        GameBattleEvent.RemovePlayUnitStEffect(targetUnit, effects, isDead);
    }

    /// <summary>
    /// Creates the save directory if it is missing, deletes any save file and then resets memory. A
    /// later CheckInit therefore reports no battle to resume.
    /// </summary>
    public static void BattleDataRefresh()
    {
        // データが存在しない場合は作成(保存用のディレクトリ)
        if (!Directory.Exists(saveDirectory))
        {
            Directory.CreateDirectory(saveDirectory);
        }
        File.Delete(savePath);

        Reset();
    }

    /// <summary>
    /// Each part is JSON-encoded on its own and stored under a numbered key: 1 flags, 2 used items,
    /// 3 unit strings, 4 texts, 6 usable items, 7 acted units. The outer dictionary is encoded
    /// again and then encrypted, so Load must decode two levels.
    /// </summary>
    public static string GenerateSave()
    {
        Dictionary<int, string> work = new Dictionary<int, string>();
        List<string> unitSaves = new List<string>();
        work[1] = JsonObject.JsonEncode(BaseGameBattle.dataFlg);
        work[2] = JsonObject.JsonEncode(BaseGameBattle.useItemList);
        foreach (var unit in units)
        {
            unitSaves.Add(unit.GenerateJsonString());
        }
        work[3] = JsonObject.JsonEncode(unitSaves);
        work[4] = JsonObject.JsonEncode(BaseGameBattle.textData);
        work[6] = JsonObject.JsonEncode(possibleItemList);
        work[7] = JsonObject.JsonEncode(battleActionEndUnit);
        string text = JsonObject.JsonEncode(work);
        return CustomString.EncryptString(text);
    }

    public static void Save()
    {
        // データが存在しない場合は作成(保存用のディレクトリ)
        if (!Directory.Exists(saveDirectory))
        {
            Directory.CreateDirectory(saveDirectory);
        }
        // Overwrites the whole file with the current state on every call.
        File.WriteAllText(savePath, GenerateSave());
    }

    public static void Load()
    {
        if (!Directory.Exists(saveDirectory))
        {
            return;
        }
        if (!File.Exists(savePath))
        {
            return;
        }
        string json = File.ReadAllText(savePath);
        json = CustomString.DecryptString(json);
        // Decoding happens before any field is replaced, so a file whose outer JSON cannot be
        // decoded throws and leaves the current state untouched.
        Dictionary<string, object> jsonData = new Dictionary<string, object>(JsonObject.JsonDecode(json) as Dictionary<string, object>);
        Dictionary<string, object> data0 = JsonObject.JsonDecode(jsonData["1"].ToString()) as Dictionary<string, object>;
        List<object> data1 = JsonObject.JsonDecode(jsonData["2"].ToString()) as List<object>;
        List<object> data2 = JsonObject.JsonDecode(jsonData["3"].ToString()) as List<object>;
        Dictionary<string, object> data3 = JsonObject.JsonDecode(jsonData["4"].ToString()) as Dictionary<string, object>;
        // Keys 1 to 4 are required, but a file without key 6 or 7 loads with an empty usable-item
        // list or acted set.
        List<object> data6 = (!jsonData.ContainsKey("6") ? new List<object>() : JsonObject.JsonDecode(jsonData["6"].ToString()) as List<object>);
        List<object> data7 = (!jsonData.ContainsKey("7") ? new List<object>() : JsonObject.JsonDecode(jsonData["7"].ToString()) as List<object>);

        BaseGameBattle.dataFlg = new Dictionary<int, int>();
        useItemList = new List<int>();
        possibleItemList = new List<int>();
        BaseGameBattle.textData = new Dictionary<int, string>();
        units = new List<GameBattleUnit>();
        battleActionEndUnit = new List<int>();

        // Flags and texts are restored through their setters, so turn, phase, battleMode and the
        // other properties read the saved values.
        foreach (KeyValuePair<string, object> pair in data0)
        {
            int intKey = int.Parse(pair.Key.ToString());
            int value = int.Parse(pair.Value.ToString());
            BaseGameBattle.SetDataFlg(intKey, value);
        }

        foreach (var item in data1)
        {
            BaseGameBattle.useItemList.Add(int.Parse(item.ToString()));
        }

        // Each unit is rebuilt through the GameBattleUnit string constructor; this loop does not
        // add the result to units itself.
        foreach (var item in data2)
        {
            GameBattleUnit unit = new GameBattleUnit(item.ToString());
        }
        foreach (var item in data6)
        {
            possibleItemList.Add(int.Parse(item.ToString()));
        }
        foreach (var item in data7)
        {
            battleActionEndUnit.Add(int.Parse(item.ToString()));
        }

        foreach (KeyValuePair<string, object> pair in data3)
        {
            int intKey = int.Parse(pair.Key.ToString());
            string textValue = pair.Value.ToString();
            BaseGameBattle.SetText(intKey, textValue);
        }
    }

    /// <summary>
    /// A battle counts as resumable only when the save file exists and is not empty. The file is
    /// read in full just to check this.
    /// </summary>
    public static bool CheckInit()
    {
        // データが存在しない場合は作成(保存用のディレクトリ)
        if (!Directory.Exists(saveDirectory))
        {
            return false;
        }
        // データが存在しない場合は作成（ファイルそのもの）
        if (!File.Exists(savePath))
        {
            return false;
        }
        return !string.IsNullOrEmpty(File.ReadAllText(savePath));
    }
}
