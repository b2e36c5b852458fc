/*
 * Holds the game's shared static state and constants: tuning numbers, effect and battle-event id
 * tables, and the player's current selections, most of which read and write through
 * UserModel.myUser and check the stored value against a master table. It also routes server JSON
 * into the model classes, with SetDataForInfo, SetDataForUser and SetDataForMaster each passing
 * known keys to the matching model's Set. Master tables can be cached on disk, with both the file
 * name and the body encrypted. LoadDataForAllMaster reads back one file per InfoTableVersionModel
 * entry, so the info table list must be loaded before it runs. Screen helpers scale the display
 * height to a 640-pixel-wide layout.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static, a constant or a nested type, so callers use the class name and no
/// instance carries state; everything here is process-wide and shared by every scene.
/// </summary>
public class GameValue
{
  /// <summary>
  /// These are static readonly rather than const, so they are read at run time instead of being
  /// copied into calling code when it is compiled.
  /// </summary>
  static public readonly int bgmMenu = 15;
  static public readonly int baseHeight = 1136;
  static public int baseGameHeight { get { return baseHeight; } }
  /// <summary>
  /// Height the screen would have if it were scaled to 640 pixels wide, truncated to an int. For a
  /// 1080x1920 screen the ratio is 1080/640 = 1.6875 and 1920/1.6875 = 1137.77, which returns 1137;
  /// a 640x960 screen returns 960.
  /// </summary>
  static public int gameHeight
  {
    get
    {
      int width = Screen.width;
      float ratio = (float)width / 640;

      float height = Screen.height / ratio;
      return (int)height;
    }
  }
  static public readonly int iosFilter = 38;
  static public readonly float enemyUnitScale = 1.3f;
  static public readonly float bossUnitScale = 1.5f;
  static public readonly float playerUnitScale = 1.2f;
  static public readonly int battleBaseHit = 95;
  static public readonly int battleBaseAvoid = 0;
  static public readonly int battleSelectOn = 85;
  static public readonly int battleSelectOff = 75;
  static public readonly int pageUnitCount = 20;
  static public readonly int statusDistance = 100;
  static public readonly int maxDupSkill = 3;
  static public readonly int effectTypeStateBuff = 1;
  static public readonly int effectTypeState = 3;
  static public readonly int effectTypeStateTemp = 4;
  static public readonly int effectTypeStateRecover = 5;
  static public readonly int effectTypeRevive = 6;
  static public readonly int effectTypeReboundDamage = 7;
  static public readonly int effectTypeProtect = 8;
  static public readonly int effectTypeDeath = 9;
  static public readonly int effectTypeOther = 99;
  static public readonly int effectNotMagic = 7;
  static public readonly int effectNotSkill = 8;
  static public readonly int effectNotItem = 9;
  static public readonly int effectPoison = 10;
  static public readonly int effectSleep = 11;
  static public readonly int effectMist = 12;
  static public readonly int effectProtect = 13;
  static public readonly int effectDeath = 14;
  static public readonly int effectUndead = 15;
  static public readonly int effectMindPoison = 16;
  static public readonly int effectAutoRevive = 17;
  static public readonly int effectAutoHeal = 18;
  static public readonly int effectAutoHpHeal = 19;
  static public readonly int effectAutoMpHeal = 20;
  static public readonly int effectOverDrive = 23;
  static public readonly int effectNotAction = 24;
  static public readonly int effectNotOverDrive = 25;
  static public readonly int effectFear = 26;
  static public readonly int effectWeekness = 27;
  static public readonly int effectBrave = 28;
  static public readonly int effectPassiveAtkEle2 = 60;
  static public readonly int effectPassiveAtkEle3 = 61;
  static public readonly int effectPassiveAtkEle4 = 62;
  static public readonly int effectPassiveAtkEle5 = 63;
  static public readonly int effectPassiveAtkEle6 = 64;
  static public readonly int effectPassiveAtkType1 = 65;
  static public readonly int effectPassiveAtkType2 = 66;
  static public readonly int effectPassiveAtkType3 = 67;
  static public readonly int effectPassiveAtkType4 = 65;
  static public readonly int effectPassiveAtkType5 = 69;
  static public readonly int effectPassiveAtkType6 = 70;
  static public readonly int effectPassiveAtkType7 = 71;
  static public readonly int effectPassiveDefEle2 = 100;
  static public readonly int effectPassiveDefEle3 = 101;
  static public readonly int effectPassiveDefEle4 = 102;
  static public readonly int effectPassiveDefEle5 = 103;
  static public readonly int effectPassiveDefEle6 = 104;
  static public readonly int effectPassiveDefPoison = 105;
  static public readonly int effectPassiveDefSleep = 106;
  static public readonly int effectPassiveDefMist = 107;
  static public readonly int effectPassiveDefNonAct = 108;
  static public readonly int effectPassiveDefNonSpl = 109;
  static public readonly int effectPassiveDefNonSkl = 110;
  static public readonly int effectPassiveDefNonItm = 111;
  static public readonly int effectPassiveDefType1 = 112;
  static public readonly int effectPassiveDefType2 = 113;
  static public readonly int effectPassiveDefType3 = 114;
  static public readonly int effectPassiveDefType4 = 112;
  static public readonly int effectPassiveDefDeath = 116;
  static public readonly int effectPassiveUndead = 117;
  static public readonly int effectPassiveMindDamage = 118;
  static public readonly int effectBuffBattleAttack = 136;
  static public readonly int effectBuffBattleMAttack = 137;
  static public readonly int effectBuffBattleBreathA = 138;
  static public readonly int effectBuffBattleDefence = 139;
  static public readonly int effectBuffBattleMDefence = 140;
  static public readonly int effectBuffElementG2 = 141;
  static public readonly int effectBuffElementG3 = 142;
  static public readonly int effectBuffElementG4 = 143;
  static public readonly int effectBuffElementG5 = 144;
  static public readonly int effectBuffElementG6 = 145;
  static public readonly int effectBuffAttack = 146;
  static public readonly int effectBuffDefence = 147;
  static public readonly int effectBuffMAttack = 148;
  static public readonly int effectBuffMDefence = 149;
  static public readonly int effectBuffBattleSpd = 150;
  static public readonly int effectBuffBattleHit = 151;
  static public readonly int effectBuffBattleAvoid = 152;
  static public readonly int effectBuffBattleCritical = 153;
  static public readonly int effectBuffBattleBreathG = 154;
  static public readonly int effectAddAttackType1E1 = 156;
  static public readonly int effectAddAttackType1E2 = 157;
  static public readonly int effectAddAttackType1E3 = 158;
  static public readonly int effectAddAttackType1E4 = 159;
  static public readonly int effectAddAttackType1E5 = 160;
  static public readonly int effectAddAttackType1E6 = 161;
  static public readonly int effectAddAttackType2E1 = 162;
  static public readonly int effectAddAttackType2E2 = 163;
  static public readonly int effectAddAttackType2E3 = 164;
  static public readonly int effectAddAttackType2E4 = 165;
  static public readonly int effectAddAttackType2E5 = 166;
  static public readonly int effectAddAttackType2E6 = 167;
  static public readonly int effectPersistentHp = 171;
  static public readonly int effectPersistentMp = 172;
  static public readonly int effectPersistentAtk = 173;
  static public readonly int effectPersistentDef = 174;
  static public readonly int effectPersistentSpd = 175;
  static public readonly int effectPersistentMat = 176;
  static public readonly int effectPersistentMdf = 177;
  static public readonly int effectPersistentOverHp = 178;
  static public readonly int effectPersistentOverMp = 179;
  static public readonly int effectPersistentOverAtk = 180;
  static public readonly int effectPersistentOverDef = 181;
  static public readonly int effectPersistentOverSpd = 182;
  static public readonly int effectPersistentOverMat = 183;
  static public readonly int effectPersistentOverMdf = 184;
  static public readonly int effectJobExp = 185;
  static public readonly int effectReleaseRankD = 186;
  static public readonly int effectReleaseRankC = 187;
  static public readonly int effectReleaseRankB = 188;
  static public readonly int effectReleaseRankA = 189;
  static public readonly int effectReleaseRankS = 190;
  static public readonly int effectReleaseRankSS = 191;
  static public readonly int effectPassiveHpRate = 194;
  static public readonly int effectPassiveMpRate = 195;
  static public readonly int effectPassiveAtkRate = 196;
  static public readonly int effectPassiveDefRate = 197;
  static public readonly int effectPassiveSpdRate = 198;
  static public readonly int effectPassiveMatRate = 199;
  static public readonly int effectPassiveMdfRate = 200;
  static public readonly int effectPassiveHp = 201;
  static public readonly int effectPassiveMp = 202;
  static public readonly int effectPassiveAtk = 203;
  static public readonly int effectPassiveDef = 204;
  static public readonly int effectPassiveSpd = 205;
  static public readonly int effectPassiveMat = 206;
  static public readonly int effectPassiveMdf = 207;
  static public readonly int effectPassiveHit = 208;
  static public readonly int effectPassiveAvoid = 209;
  static public readonly int effectPassiveCritical = 210;
  static public readonly int effectPassiveStartAddMp = 211;
  static public readonly int effectPassiveAddMpCharge = 212;
  static public readonly int effectPassiveAutoHpHeal = 213;
  static public readonly int effectPassiveAutoMpHeal = 214;
  static public readonly int effectPassiveAutoHpVal = 215;
  static public readonly int effectPassiveAutoMpVal = 216;
  static public readonly int effectRateDamage = 251;
  // 状態効果のキー (GameBattleUnit.AddEffect)
  public const int effectUnitStatusKeyId = 1;
  public const int effectUnitStatusKeyTurn = 3;
  public const int effectUnitStatusKeyValue = 4;
  // バトルコマンド (GameBattleUnit.ActionCommandType)
  public const int BATTLE_COMMAND_ATTACK = (int)GameBattleUnit.ActionCommandType.Attack;
  public const int BATTLE_COMMAND_SKILL = (int)GameBattleUnit.ActionCommandType.Skill;
  public const int BATTLE_COMMAND_ITEM = (int)GameBattleUnit.ActionCommandType.Item;
  public const int BATTLE_COMMAND_GUARD = (int)GameBattleUnit.ActionCommandType.Guard;
  public const int BATTLE_COMMAND_CHARGE = (int)GameBattleUnit.ActionCommandType.Charge;
  // 必ず倒すチュートリアル
  public const int TUTORIAL_ATTACK = TutorialType.BattleFirst;
  public const int TUTORIAL_SKILL = TutorialType.BattleFour;
  public const int OPTION_EFFECT_OFF = 1;
  // バトルイベント (GameBattleEvent.actionId)
  public const int UNIT_DISPLAY_TEXT = BattleEventProcessType.DisplayText;
  public const int UNIT_NONE_TEXT = BattleEventProcessType.WaitForClick;
  public const int UNIT_ADD_WAIT = BattleEventProcessType.WaitSecond;
  public const int UNIT_ADD_EFFECT = BattleEventProcessType.PlayEffect;
  public const int UNIT_UPDATE_RIGHT_NOW_UNIT = BattleEventProcessType.UpdateRightNowUnit;
  public const int UNIT_PLAY_SE = BattleEventProcessType.PlaySE;
  public const int UNIT_UPDATE_RIGHT_NOW_UNIT_DEAD = BattleEventProcessType.UpdateRightNowUnitDead;
  public const int UNIT_UPDATE_UNIT_DAMAGE_BLINK = BattleEventProcessType.UpdateUnitDamageBlink;
  public const int UNIT_UPDATE_UNIT_DAMAGE_SHAKE = BattleEventProcessType.UpdateUnitDamageShake;
  public const int UNIT_UPDATE_UNIT_ACTION = BattleEventProcessType.UpdateUnitAction;
  public const int UNIT_UPDATE_UNIT_ATTACK = BattleEventProcessType.UpdateUnitAttack;
  public const int UNIT_PLAY_DAMAGE_EFFECT = BattleEventProcessType.PlayDamageEffect;
  public const int UNIT_REMOVE_UNIT_ST_EFFECT = BattleEventProcessType.RemoveUnitStEffect;
  public const int UNIT_PLAY_UNIT_ST_EFFECT = BattleEventProcessType.PlayUnitStEffect;
  public const int UNIT_PLAY_ST_EFFECT = BattleEventProcessType.PlayStEffect;
  public const int UNIT_DAMAGE_ACTION_DEPTH_RESET = BattleEventProcessType.ResetDamageEffect;
  public const int UNIT_UPDATE_ASYNC_MP = BattleEventProcessType.UpdateAsyncMp;
  public const int UNIT_UPDATE_SCORE = BattleEventProcessType.PlayUpdateScore;
  public const int UNIT_PLAY_POSITION_UP = BattleEventProcessType.PositionUp;
  public const int UNIT_PLAY_POSITION_DOWN = BattleEventProcessType.PositionDown;
  public const int UNIT_ALL_SHAKE_EFFECT = BattleEventProcessType.AllShakeEffect;
  public const int UNIT_PLAY_CUTIN_EFFECT = BattleEventProcessType.CutinEffect;
  public const int UNIT_DISPLEY_SKILL_BALLOON = BattleEventProcessType.SkillBalloon;
  public const int UNIT_ACTION_END = BattleEventProcessType.UnitActionEnd;
  public const int UNIT_ENEMY_TARGET_SELECT = BattleEventProcessType.TurnEnd;
  public const int UNIT_ACTION_FOR_DAMAGE = BattleEventProcessType.PlayActionForDamage;
  public const int UNIT_ACTION_FOR_HEAL = BattleEventProcessType.PlayActionForHeal;
  public const int UNIT_ACTION_FOR_HEAL_MP = BattleEventProcessType.PlayActionForHealMp;
  public const int UNIT_ACTION_FOR_REVIVE = BattleEventProcessType.PlayActionForRevive;
  public const int UNIT_ACTION_FOR_DEAD = BattleEventProcessType.PlayActionForDead;
  public const int UNIT_ACTION_FOR_EXECUTE_EFFECT = BattleEventProcessType.PlayActionForExcuteEffect;
  public const int UNIT_UPDATE_RIGHT_NOW_UNIT_EFFECT_ALL = BattleEventProcessType.UpdateRightNowUnitMp;

  static private readonly string masterSaveFilePath= "master_data.txt";
  static private readonly string masterSaveDirectory = GameDefine.DataPath;
  /// <summary>
  /// Static field initializers run in textual order, so masterSaveDirectory must stay declared
  /// above this line; moved below it, the directory would still be null here and the path would
  /// begin with just "/". The file name is encrypted and then URL-escaped so the result can be used
  /// as a file name.
  /// </summary>
  static private readonly string masterSavePath = masterSaveDirectory + "/" + WWW.EscapeURL( CustomString.EncryptString(masterSaveFilePath) );
  static public JsonObject masterData = null;
  static public bool allMasterDataLoadEnd = false;

  /// <summary>
  /// Every property below that touches UserModel.myUser needs that object to exist already; reading
  /// one before the user model is created fails.
  /// </summary>
  static public string gameKey { get { return UserModel.myUser.gameKey; } }
  // selectWorld
  static public int selectWorld {
    get {
      // Unlike the dungeon, quest and coop getters, no lower bound of 1 is applied here; the
      // stored id is returned only if MasterWorldModel has a row with that id, otherwise 0.
      int index = UserModel.myUser.selectWorld;
      MasterWorldModel find = MasterWorldModel.Find(x=>x.id == index);
      return (find != null) ? find.id : 0;
    }
    set { UserModel.myUser.selectWorld = value; }
  }
  // selectDungeon
  static public int selectDungeon {
    get {
      int index = UserModel.myUser.selectDungeon;
      // A stored value below 1 is treated as id 1, and the result is 0 when the master table has
      // no row for the id, for example before master data is loaded.
      if (index < 1) { index = 1; }
      MasterDungeonModel find = MasterDungeonModel.Find(x=>x.id == index);
      return (find != null) ? find.id : 0;
    }
    set { UserModel.myUser.selectDungeon = value; }
  }
  // selectQuest
  static public int selectQuest {
    get {
      int index = UserModel.myUser.selectQuest;
      if (index < 1) { index = 1; }
      MasterQuestModel find = MasterQuestModel.Find(x=>x.id == index);
      return (find != null) ? find.id : 0;
    }
    set { UserModel.myUser.selectQuest = value; }
  }
  // selectCoop
  static public int selectCoop {
    get {
      int index = UserModel.myUser.selectCoop;
      if (index < 1) { index = 1; }
      CoopMasterEventModel find = CoopMasterEventModel.Find(x=>x.id == index);
      return (find != null) ? find.id : 0;
    }
    set { UserModel.myUser.selectCoop = value; }
  }
  // selectParty
  static public int selectParty
  {
    get
    {
      int result = UserModel.myUser.selectParty;
      // Out-of-range values wrap instead of clamping: 0 becomes MaxParty and MaxParty + 1 becomes
      // 1, so a caller can step the stored value up or down by one and still read a valid party
      // number.
      if (result < 1) { result = UserPartyModel.MaxParty; }
      if (result > UserPartyModel.MaxParty) { result = 1; }
      return result;
    }
    set { UserModel.myUser.selectParty = value; }
  }
  // battleTactics
  static public int battleTactics
  {
    get
    {
      int result = UserModel.myUser.battleTactics;
      // Any stored value below 1, such as an unset 0, reads as BattleTacticsType.Default, which is
      // 1.
      if (result < 1) { result = (int)BattleTacticsType.Default; }
      return result;
    }
    set { UserModel.myUser.battleTactics = value; }
  }
  static public int battleTacticsNext
  {
    get
    {
      // Adds one to the current tactic and wraps to Default once it reaches Max. With Default = 1
      // and Max = 3, tactic 1 gives 2, and tactic 2 gives 3, which wraps to 1.
      int result = GameValue.battleTactics;
      ++result;
      if (result >= (int)BattleTacticsType.Max) { result = (int)BattleTacticsType.Default; }
      return result;
    }
  }
  /// <summary>
  /// These selection fields start at -1 and are plain static state that any screen can read or
  /// overwrite; nothing here resets them.
  /// </summary>
  static public int selectValue = -1;
  static public int selectUserUnitId = -1;
  static public int selectInfoGachaId = -1;
  static public int selectMaterial = -1;
  static public int selectHelper = -1;
  static public int lastPlayQuest = -1;
  static public bool isQuestFirstClear = false;
  static public int selectMasterEventId = -1;
  static public int prevRank = 1;
  static public int selectType = -1; // 協力クエスト、種類
  static public string tempString = string.Empty;

  static public int pageNowUserUnit
  {
    get
    {
      // Clamps the stored page into 1..pageMaxUserUnit on every read, so a page saved before units
      // were sold or merged still reads as a page that exists.
      int result = UserModel.myUser.pageUserUnit;
      if (result < 1) { result = 1; }
      if (result > pageMaxUserUnit) { result = pageMaxUserUnit; }
      return result;
    }
    set { UserModel.myUser.pageUserUnit = value; }
  }
  static public int pageMaxUserUnit
  {
    get
    {
      // Integer division groups units into pages of pageUnitCount. With 40 units, 39 / 20 = 1,
      // giving 2 pages; 41 units give 40 / 20 = 2, giving 3 pages. With 0 units, -1 / 20 truncates
      // to 0, so there is still 1 page.
      int mitiate = UserModel.myUser.nowUnitCount - 1;
      return Mathf.FloorToInt(mitiate / pageUnitCount) + 1;
    }
  }

  // get
  static public bool isCreateUser{
    // True when the game key taken from UserModel.myUser is not equal to string.Empty.
    get { return (gameKey != string.Empty); }
  }

  static public string displayUnitCount{
    get {
      // When the count is over capacity, the current count is wrapped in a red colour tag that
      // "[-]" closes, for example "[FF0000]52[-]/50"; otherwise the plain text "48/50" is
      // returned.
      if (UserModel.myUser.nowUnitCount > UserModel.myUser.maxUnitCount) {
        return "[FF0000]" + UserModel.myUser.nowUnitCount + "[-]/" + UserModel.myUser.maxUnitCount + string.Empty;
      }
      return UserModel.myUser.nowUnitCount + "/" + UserModel.myUser.maxUnitCount;
    }
  }

  static public string displayItemCount{
    get {
      // Same format as displayUnitCount, applied to the item count and capacity.
      if (UserModel.myUser.nowItemCount > UserModel.myUser.maxItemCount) {
        return "[FF0000]" + UserModel.myUser.nowItemCount + "[-]/" + UserModel.myUser.maxItemCount + string.Empty;
      }
      return UserModel.myUser.nowItemCount + "/" + UserModel.myUser.maxItemCount;
    }
  }

  /// <summary>
  /// Same page formula as pageMaxUserUnit for any list: count 45 with limit 20 gives 44 / 20 = 2,
  /// so 3 pages; count 0 gives 1 page. A limit of 0 throws a DivideByZeroException, because the
  /// division is between ints.
  /// </summary>
  static public int CalMaxPageCount(int count, int limit)
  {
    count--;
    return Mathf.FloorToInt(count / limit) + 1;
  }

  /// <summary>
  /// Difference between the scaled screen height and the 1136 base. A 640x960 screen gives -176 and
  /// a 1080x1920 screen gives 1137 - 1136 = 1.
  /// </summary>
  static public int addScreenDiff
  {
    get{
      float baseline = baseHeight;
      float now = GameValue.gameHeight;
      float diff = now - baseline;
      return (int)diff;
    }
  }

  /// <summary>
  /// Reads the OPEN_COOP_MODE define, so it only gives a meaningful answer after master_define_list
  /// has been passed through SetDataForMaster.
  /// </summary>
  static public bool openCoop { get { return MasterDefineModel.GetValueToInt("OPEN_COOP_MODE") > 0; } }


  /// <summary>
  /// Each key is optional: a model is replaced only when its key holds a non-null object, and
  /// models whose keys are absent keep their previous data. The info_table_version entry is the
  /// list that LoadDataForAllMaster later walks.
  /// </summary>
  static public void SetDataForInfo(JsonObject jsonObject)
  {
    object jo = null;
    if ((jo = jsonObject.GetObject("info_gacha")) != null) { InfoGachaModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_gacha_ui")) != null) { InfoGachaUiModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_gacha_goods")) != null) { InfoGachaGoodsModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_home_banner")) != null) { InfoHomeBannerModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_campaign")) != null) { InfoCampaignModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_footer_menu")) != null) { InfoFooterMenuModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_campaign_multi")) != null) { InfoCampaignMultiModel.Set(jo); }
    if ((jo = jsonObject.GetObject("info_table_version")) != null) { InfoTableVersionModel.Set(jo); }
  }

  /// <summary>
  /// Applies a partial user update: most keys overwrite their model only when present and non-null,
  /// so the server can send just the parts that changed. The calls run top to bottom in a fixed
  /// order.
  /// </summary>
  static public void SetDataForUser(JsonObject jsonObject)
  {
    object jo = null;
    if ((jo = jsonObject.GetObject("user")) != null) { UserModel.myUser.SetUser(jo); }
    if ((jo = jsonObject.GetObject("user_status")) != null) { UserModel.myUser.SetUserStatus(jo); }
    if ((jo = jsonObject.GetObject("user_login")) != null) { UserModel.myUser.SetUserLogin(jo); }
    if ((jo = jsonObject.GetObject("user_extension")) != null) { UserModel.myUser.SetUserExtension(jo); }
    if ((jo = jsonObject.GetObject("user_arena_battle_rank")) != null) { UserModel.myUser.SetUserArenaBattleRank(jo); }
    if ((jo = jsonObject.GetObject("coop_user_status")) != null) { UserModel.myUser.SetCoopUserStatus(jo); }
    if ((jo = jsonObject.GetObject("user_arena_action")) != null) { UserModel.myUser.SetUserArenaAction(jo); }
    if ((jo = jsonObject.GetObject("coop_user_action")) != null) { UserModel.myUser.SetCoopUserAction(jo); }
    if ((jo = jsonObject.GetObject("user_flag")) != null) { UserFlagModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_unit")) != null) { UserUnitModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_party")) != null) { UserPartyModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_job")) != null) { UserJobModel.Set(jo); }
    // Items and mail are handled differently from the other keys: a key that is present but null
    // clears the model with Reset. An absent key, or a null value for any other key, leaves the
    // existing data unchanged.
    if (jsonObject.CheckKey("user_item")) {
      object obj = jsonObject.GetObject("user_item");
      if (obj != null) {
        UserItemModel.Set(obj);
      } else {
        UserItemModel.Reset();
      }
    }
    if ((jo = jsonObject.GetObject("user_quest_action")) != null) { UserModel.myUser.SetUserQuestAction(jo); }
    if ((jo = jsonObject.GetObject("user_quest")) != null) { UserQuestModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_dungeon")) != null) { UserDungeonModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_unit_skill")) != null) { UserUnitSkillModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_gacha")) != null) { UserGachaModel.Set(jo); }
    if (jsonObject.CheckKey("user_mail")) {
      object obj = jsonObject.GetObject("user_mail");
      if (obj != null) {
        UserMailModel.Set(obj);
      } else {
        UserMailModel.Reset();
      }
    }
    if ((jo = jsonObject.GetObject("user_friend")) != null) { UserFriendModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_unit_book")) != null) { UserUnitBookModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_dungeon_action")) != null) { UserModel.myUser.SetUserDungeonAction(jo); }
    if ((jo = jsonObject.GetObject("user_order")) != null) { UserOrderModel.Set(jo); }
    if ((jo = jsonObject.GetObject("coop_user_event")) != null) { CoopUserEventModel.Set(jo); }
    if ((jo = jsonObject.GetObject("coop_master_event")) != null) { CoopMasterEventModel.Set(jo); }
    if ((jo = jsonObject.GetObject("game_help")) != null) { CoopGameHelpModel.Set(jo); }
    if ((jo = jsonObject.GetObject("game_history")) != null) { CoopGameHistoryModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_arena_trade_medal")) != null) { UserArenaTradeMedalModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_mission")) != null) { UserMissionModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_stone")) != null) { UserStoneModel.Set(jo); }
    if ((jo = jsonObject.GetObject("user_casino_action")) != null) { UserModel.myUser.SetUserCasinoAction(jo); }
  }

  /// <summary>
  /// The server time is applied first, when now_date is present, before any master table is loaded.
  /// The table keys follow the same present-and-non-null rule as the user data, so a partial object
  /// updates only the tables it contains.
  /// </summary>
  static public void SetDataForMaster(JsonObject jsonObject)
  {
    // サーバー時間
    if (jsonObject.CheckKey("now_date")) { XDate.Init(jsonObject.GetString("now_date")); }
    object jo = null;
    if ((jo = jsonObject.GetObject("master_download_list")) != null) { MasterDownloadModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_define_list")) != null) { MasterDefineModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_unit")) != null) { MasterUnitModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_unit_evolution")) != null) { MasterUnitEvolutionModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_job")) != null) { MasterJobModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_job_image")) != null) { MasterJobImageModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_job_chara")) != null) { MasterJobCharaModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_job_equip")) != null) { MasterJobEquipModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_job_skill")) != null) { MasterJobSkillModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_level")) != null) { MasterLevelModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_level_job")) != null) { MasterLevelJobModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_level_unit")) != null) { MasterLevelUnitModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_personality")) != null) { MasterPersonalityModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_item")) != null) { MasterItemModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_world")) != null) { MasterWorldModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_dungeon")) != null) { MasterDungeonModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_skill")) != null) { MasterSkillModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_effect")) != null) { MasterEffectModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_effect_status")) != null) { MasterEffectStatusModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_quest")) != null) { MasterQuestModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_enemy")) != null) { MasterEnemyModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_mission")) != null) { MasterMissionModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_enemy_routine")) != null) { MasterEnemyRoutineModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_animation")) != null) { MasterAnimationModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_town")) != null) { MasterTownModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_town_goods")) != null) { MasterTownGoodsModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_arena_battle_rank")) != null) { MasterArenaBattleRankModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_compose_item")) != null) { MasterComposeItemModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_compose_item_condition")) != null) { MasterComposeItemConditionModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_arena_trade_medal")) != null) { MasterArenaTradeMedalModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_stone")) != null) { MasterStoneModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_dungeon_option")) != null) { MasterDungeonOptionModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_quest_message")) != null) { MasterQuestMessageModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_order")) != null) { MasterOrderModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_event")) != null) { MasterEventModel.Set(jo); }
    if ((jo = jsonObject.GetObject("master_casino_role")) != null) { MasterCasinoRole.Set(jo); }
  }

  /// <summary>
  /// Writes one master table to its own file, creating the directory first if needed. The file name
  /// and the JSON body are both encrypted, so the file can only be found and read back through
  /// LoadDataForMaster with the same fileName.
  /// </summary>
  static public void SaveDataForMaster(JsonObject jsonObject, string fileName)
  {
    if (!Directory.Exists(masterSaveDirectory)) {
      Directory.CreateDirectory(masterSaveDirectory);
    }

    string path = fileName + ".txt";
    // This path is built the same way in LoadDataForMaster; the two must stay identical, or saved
    // files will not be found.
    string selectPath = masterSaveDirectory + "/" + WWW.EscapeURL( CustomString.EncryptString(path) );
    File.WriteAllText(selectPath, CustomString.EncryptString( jsonObject.GetJsonString() ) );
  }

  /// <summary>
  /// Returns null rather than throwing when the directory is missing, the file is missing or the
  /// file is empty. Otherwise it decrypts the text and parses it into a new JsonObject.
  /// </summary>
  static public JsonObject LoadDataForMaster(string fileName)
  {
    if (!Directory.Exists(masterSaveDirectory)) { return null; }
    string path = fileName + ".txt";
    string selectPath = masterSaveDirectory + "/" + WWW.EscapeURL( CustomString.EncryptString(path) );
    if (!File.Exists(selectPath)) { return null; }
    string loadText = File.ReadAllText(selectPath);
    // An empty file is treated like a missing one, so a partial write is not passed on to the
    // decrypt and parse steps.
    if (CustomString.IsNullOrEmpty(loadText)) { return null; }
    loadText = CustomString.DecryptString(loadText);
    JsonObject result = new JsonObject(loadText);
    return result;
  }

  /// <summary>
  /// Coroutine that must be started with StartCoroutine. It looks up each table name from the
  /// cached InfoTableVersionModel list, so that list must be loaded first. Tables whose files are
  /// missing are skipped, and the remaining ones are loaded together in a single SetDataForMaster
  /// call at the end.
  /// </summary>
  static public IEnumerator LoadDataForAllMaster()
  {
    Dictionary<string, object> jsonData = new Dictionary<string, object>();
    JsonObject jsonObject = null;
    foreach (InfoTableVersionModel m in InfoTableVersionModel.GetList()) {
      jsonObject = LoadDataForMaster(m.name);
      if (jsonObject == null) { continue; }
      DebugTrace.Log("LoadDataForAllMaster:" + WWW.EscapeURL( CustomString.EncryptString(m.name) ));
      // Dictionary.Add throws if two entries share a name. Each name becomes a top-level key, so
      // it has to match a key SetDataForMaster checks, such as "master_unit", or that table is
      // ignored.
      jsonData.Add(m.name, jsonObject.GetObject());
      // Yields one frame after each table that was found, spreading file reading and decryption
      // over several frames; skipped tables do not yield.
      yield return null;
    }
    // The combined object holds only the tables found on disk, and SetDataForMaster leaves every
    // other master model as it was.
    jsonObject = new JsonObject(jsonData);
    SetDataForMaster(jsonObject);
  }

  // 通常のパスを使用しない用
  static public void SaveDataForMaster(JsonObject jsonObject)
  {
    // Writes the whole master object to the single fixed masterSavePath instead of one file per
    // table; the file name does not depend on any argument.
    if (!Directory.Exists(masterSaveDirectory)) {
      Directory.CreateDirectory(masterSaveDirectory);
    }

    File.WriteAllText(masterSavePath, CustomString.EncryptString( jsonObject.GetJsonString() ) );
  }

  /// <summary>
  /// Counterpart of the single-file SaveDataForMaster, with the same null returns for a missing
  /// directory, a missing file or an empty file.
  /// </summary>
  static public JsonObject LoadDataForMaster()
  {
    if (!Directory.Exists(masterSaveDirectory)) { return null; }
    if (!File.Exists(masterSavePath)) { return null; }
    string loadText = File.ReadAllText(masterSavePath);
    if (CustomString.IsNullOrEmpty(loadText)) { return null; }
    loadText = CustomString.DecryptString(loadText);
    JsonObject result = new JsonObject(loadText);
    return result;
  }

  /// <summary>
  /// Stores the mode and the id list together, so whoever reads selectUnitContents also finds the
  /// matching selectList. The list is stored by reference, so later changes the caller makes to it
  /// are also seen here.
  /// </summary>
  static public void SelectUnit(GameValue.UnitContents state, List<int> values)
  {
    selectUnitContents = state;
    selectList = values;
  }

  /// <summary>
  /// Set through SelectUnit along with selectList.
  /// </summary>
  static public UnitContents selectUnitContents = UnitContents.None;
  static public List<int> selectList = new List<int>();
  static public UserUnitModel tempUnit = null;

  /// <summary>
  /// Weighted random pick: it returns index i with probability weight[i] / total. For weights (2,
  /// 3, 5) the total is 10 and a draw of 1 to 2 gives 0, 3 to 5 gives 1, and 6 to 10 gives 2.
  /// </summary>
  static public int GetRandomIndex(params int[] weightTable)
  {
    int totalWeight = 0;
    foreach(var t in weightTable) { totalWeight += t; }
    
    // Unity's int Range excludes its maximum, so the draw is 1..totalWeight inclusive. An empty
    // table or all-zero weights make the total 0; the draw is then 1, no weight reaches it, and
    // the method returns -1.
    int randValue = UnityEngine.Random.Range(1, totalWeight + 1);
    int weightIndex = -1;
    for(int i = 0; i < weightTable.Length; ++i) {
      if(weightTable[i] >= randValue) {
        weightIndex = i;
        break;
      }
      
      // Subtracting each weight that was passed over shifts the draw into the next slot. With (2,
      // 3, 5) and a draw of 4, index 0 fails, the draw becomes 2, and index 1 matches because 3 >=
      // 2.
      randValue -= weightTable[i];
    }
    return weightIndex;
  }

  /// <summary>
  /// Records which kind of unit data the next screen is showing; selectRival and Rivals below hold
  /// JSON for a single unit and for a whole party.
  /// </summary>
  static public UnitMode selectUnitMode = UnitMode.None;
  // ユニット
  static public JsonObject selectRival = null;
  // パーティー
  static public JsonObject Rivals = null;

  /// <summary>
  /// Default and AttackOnly share the value 1, and Max shares the value 3 with PrevAction, so Max
  /// is both a real tactic value and the wrap limit used by battleTacticsNext.
  /// </summary>
  public enum BattleTacticsType
  {
    Default = 1,
    AttackOnly = 1,
    Fullbokko = 2,
    PrevAction = 3,
    Max = 3,
  }

  /// <summary>
  /// Empty is an alias for None, so both compare equal to 0.
  /// </summary>
  public enum UnitContents
  {
    None = 0,
    Empty = None,
    PartyEdit = 1,
    List = 2,
    Sell = 3,
    FusionBase = 4,
    FusionMaterial = 5,
    SkillBaseList = 6,
    SkillMaterialList = 7,
    EvolutionBase = 8,
    CristalList = 9,
  }

  // 状態効果ダメージの表示属性 (無属性の灰色)
  public enum ActionTypeExcuteEffect
  {
    Effect = 0,
  }

  // 状態効果タイプ (MasterEffectStatusModel.type)
  public static class StatusType
  {
    public const int ABNORMAL = 3;
  }

  // 道具の効果タイプ (MasterEffectModel.type)
  public static class Command
  {
    public const int MAGIC = 7;
    public const int SKILL = 8;
    public const int SPECIAL = 9;
  }

  // 効果対象 (MasterEffectModel.TargetType)
  public static class Target
  {
    public const int ALLY_ALL = (int)MasterEffectModel.TargetType.PlayerAll;
  }

  /// <summary>
  /// Mirrors the Lose value of BaseBattleController.ResultType as an int constant.
  /// </summary>
  public static class BattleResult
  {
    public const int coop_lose = (int)BaseBattleController.ResultType.Lose;
  }

  // 表示深度
  public static class Layer
  {
    /// <summary>
    /// Several entries share one GameUIDefine depth, for example the three maintenance and
    /// app-check layers, so these values do not separate windows on the same layer from each other.
    /// </summary>
    public const int warning = 0;
    public const int base_const = 1;
    public const int quest_guide = GameUIDefine.DepthReleaseWorldWindow;
    public const int quest_go = GameUIDefine.DepthArenaConfirm;
    public const int confirm = GameUIDefine.DepthItemConfirm;
    public const int window_const = 3500;
    public const int app_check = GameUIDefine.DepthMaintenanceWindow;
    public const int maintenance_check = GameUIDefine.DepthMaintenanceWindow;
    public const int maintenance_open = GameUIDefine.DepthMaintenanceWindow;
    public const int fade = 9001;
    public const int warning_high = 10000;
    public const int neccesary_confirm = 30000;
    public const int name_change = 35000;
    public const int warning_top = 50000;
  }

  public enum UnitMode
  {
    None = 0,
    User = 1,
    Master = 2,
    Enemy = 3,
    Helper = 4,
    Arena = 5,
  }
}
