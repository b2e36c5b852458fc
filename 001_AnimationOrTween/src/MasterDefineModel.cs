/*
 * Keeps the server's key/value define table in one static dictionary and exposes typed getters
 * over it. Set must run before any getter. It replaces the dictionary with a new one and adds each
 * parsed row under its key, so a duplicate key makes Add throw with the table only partly filled.
 * Integer getters go through GetValueToInt, which returns -1 for a missing key. String getters go
 * through GetValueToString, which returns an empty string. Several getters return fixed constants
 * or build their key from a rarity number instead of reading one fixed key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterDefineModel : CommonModel
{
    /// <summary>
    /// Per-instance caches for key and value. Null means not read yet, so if the JSON lookup itself
    /// yields null, the next access repeats it.
    /// </summary>
    string keyStr;
    string valueStr;

    public MasterDefineModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString as object);

        keyStr = null;
        valueStr = null;
    }

    /// <summary>
    /// Set reads this property to index the dictionary, so every row's key is read and cached while
    /// loading.
    /// </summary>
    public string key
    {
        get
        {
            if (keyStr == null)
            {
                keyStr = jsonObject.GetString("key");
            }
            return keyStr;
        }
    }

    public string value
    {
        get
        {
            if (valueStr == null)
            {
                valueStr = jsonObject.GetString("value");
            }
            return valueStr;
        }
    }

    // Static

    static Dictionary<string, MasterDefineModel> dictionary = new Dictionary<string, MasterDefineModel>();

    /// <summary>
    /// A missing key returns -1, which callers cannot tell apart from a stored -1. A present but
    /// non-numeric value makes int.Parse throw FormatException.
    /// </summary>
    public static int GetValueToInt(string key)
    {
        MasterDefineModel find = null;
        if (dictionary.TryGetValue(key, out find))
        {
            return int.Parse(find.value);
        }
        return -1;
    }

    /// <summary>
    /// A missing key gives string.Empty, so getters that concatenate two keys just omit a missing
    /// part.
    /// </summary>
    public static string GetValueToString(string key)
    {
        MasterDefineModel find = null;
        if (dictionary.TryGetValue(key, out find))
        {
            return find.value;
        }
        return string.Empty;
    }

    //解析
    public static void Set(object jsonString)
    {
        // The old dictionary is replaced first, so entries from an earlier load never survive a
        // reload, even if parsing throws later.
        dictionary = new Dictionary<string, MasterDefineModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) { return; }

        List<object> objectList = jsonObject.GetList();

        for (int i = 0; i < objectList.Count; i++)
        {
            MasterDefineModel model = new MasterDefineModel(objectList[i]);
            // Dictionary.Add throws ArgumentException on a repeated key. Rows before it stay
            // loaded and rows after it are not added.
            dictionary.Add(model.key, model);
        }
    }

    public static int GetApChargeTime()
    {
        return GetValueToInt("AP_CHARGE_TIME");
    }

    /// <summary>
    /// ADVシナリオのファイル群URL
    /// </summary>
    public static string GetADVScenarioURL()
    {
        // The two values are joined with no separator, so the root or the path must carry the
        // slash. GetTutorialScenarioURL and MasterDungeonModel.ScenarioURL append to this result.
        return GetValueToString("DL_ADV_ROOT_URL") + GetValueToString("ADV_SCENARIO_PATH");
    }
    /// <summary>
    /// ADVでつかうリソース系ファイルのURL
    /// </summary>
    public static string GetADVResorceURL()
    {
        return GetValueToString("DL_ADV_ROOT_URL") + GetValueToString("ADV_RESOURCES_PATH");
    }

    /// <summary>
    /// 初期のスキルスロット数
    /// </summary>
    public static int GetStartSkillSlot()
    {
        return GetValueToInt("START_SKILL_SLOT");
    }

    /// <summary>
    /// ヘルプURL
    /// </summary>
    public static string GetHelpURL()
    {
        return GetValueToString("HELP_URL");
    }
    /// <summary>
    /// ゲームルールURL
    /// </summary>
    public static string GetInfoRuleURL()
    {
        return GetValueToString("INFO_RULE_URL");
    }
    /// <summary>
    /// 商取法URL
    /// </summary>
    public static string GetCommerceURL()
    {
        return GetValueToString("INFO_COMMERCE_URL");
    }
    /// <summary>
    /// クレジットURL
    /// </summary>
    public static string GetInfoSpecialThanksURL()
    {
        return GetValueToString("INFO_SPECIAL_THANKS_URL");
    }

    /// <summary>
    /// AP回復に使うアイテムID
    /// </summary>
    public static int GetApRecoveryItemId()
    {
        return GetValueToInt("AP_RECOVERY_ITEM_ID");
    }
    /// <summary>
    /// BP回復に使うアイテムID
    /// </summary>
    public static int GetBpRecoveryItemId()
    {
        return GetValueToInt("BP_RECOVERY_ITEM_ID");
    }

    /// <summary>
    /// CP回復に使うアイテムID
    /// </summary>
    public static int GetCpRecoveryItemId()
    {
        return GetValueToInt("CP_RECOVERY_ITEM_ID");
    }

    /// <summary>
    /// スキル拡張の費用
    /// </summary>
    public static int GetSkillExtendConsumeGold(int rare)
    {
        // The key is built from the rarity number, e.g. rare 3 reads SKILL_EXTEND_CONSUME_3. A
        // rarity with no row gives -1, and the fusion and evolution getters below work the same
        // way.
        return GetValueToInt("SKILL_EXTEND_CONSUME_" + rare);
    }


    /// <summary>
    /// ユニット合成経験値取得
    /// </summary>
    public static int GetFusionUnitExp(int rare)
    {
        return GetValueToInt("FUSION_UNIT_EXP_" + rare);
    }

    /// <summary>
    /// ユニット合成 消費ゴールド率
    /// </summary>
    public static float GetFusionUnitGoldRate()
    {
        // The stored value is a percentage: 30 becomes 0.3f, and a missing key gives -1 / 100 =
        // -0.01f.
        return (float)GetValueToInt("COMPOSE_UNIT_CONSUME") / 100;
    }

    /// <summary>
    /// ユニット進化費用
    /// </summary>
    public static int GetEvolutionUnitGold(int rare)
    {
        return GetValueToInt("EVOLUTION_UNIT_CONSUME_" + rare);
    }

    /// <summary>
    /// レアリティ最大時ユーザ作成のユニットの経験値取得
    /// </summary>
    public static int GetUserUnitLevelMaxRare(int rare)
    {
        string key;
        // Maps the rarity enum to key suffixes 1 through 6, from B up to GOLD. Any other value
        // returns 0 without a lookup, unlike the -1 a missing key gives.
        switch (rare)
        {
            case (int)MasterUnitModel.RareType.B: key = "USER_UNIT_LEVEL_MAX_RARE_1"; break;
            case (int)MasterUnitModel.RareType.A: key = "USER_UNIT_LEVEL_MAX_RARE_2"; break;
            case (int)MasterUnitModel.RareType.S: key = "USER_UNIT_LEVEL_MAX_RARE_3"; break;
            case (int)MasterUnitModel.RareType.SS: key = "USER_UNIT_LEVEL_MAX_RARE_4"; break;
            case (int)MasterUnitModel.RareType.SSS: key = "USER_UNIT_LEVEL_MAX_RARE_5"; break;
            case (int)MasterUnitModel.RareType.GOLD: key = "USER_UNIT_LEVEL_MAX_RARE_6"; break;
            default: return 0;
        }
        return GetValueToInt(key);
    }

    /// <summary>
    /// 限界突破回数最大値
    /// </summary>
    public static int GetPowerUpCountMax()
    {
        return GetValueToInt("USER_UNIT_UP_COUNT_MAX");
    }

    /// <summary>
    /// 限界突破で追加されるレベル
    /// </summary>
    public static int GetPowerUpCountAddLevel()
    {
        return GetValueToInt("USER_UNIT_UP_ADD_LEVEL");
    }

    /// <summary>
    /// 限界解放通常時解放係数 
    /// </summary>
    public static float GetUpperLimitReleaseCoefficient()
    {
        int coe = GetValueToInt("UPPER_LIMIT_RELEASE_COEFFICIENT");
        // Turns the percentage into a factor, e.g. 120 becomes 1.2f. GetUnitStatusExtendRate
        // returns this same value.
        float rate = coe * 0.01f;
        return rate;
    }

    /// <summary>
    /// ステータス上昇値上限値
    /// </summary>
    public static int GetMaxPlusValue()
    {
        return GetValueToInt("MAX_PLUS_STATUS");
    }
    /// <summary>
    /// MP回復ターン数
    /// </summary>
    public static int GetMpRecoveryTrunNum()
    {
        // A constant, not read from the table, as are GetSpMax and the two unit status rates
        // below.
        return 100;
    }
    /// <summary>
    /// ユニットステータスの現在のレベル上昇値の最初のレベルの値
    /// </summary>
    /// <returns>値 = x / 100</returns>
    public static float GetUnitStatusFirstRate()
    {
        // 15 * 0.01f gives 0.15f.
        return (float)15 * 0.01f;
    }

    /// <summary>
    /// ユニットステータスの現在のレベル上昇値(super limit build up除く)
    /// </summary>
    /// <returns>値 = x / 100</returns>
    public static float GetUnitStatusNormalRate()
    {
        // 85 * 0.01f gives 0.85f.
        return (float)85 * 0.01f;
    }
    /// <summary>
    /// ユニットステータス限界解放部分レベル上昇値
    /// </summary>
    /// <returns>値 = x / 100</returns>
    public static float GetUnitStatusExtendRate()
    {
        return GetUpperLimitReleaseCoefficient();
    }
    /// <summary>
    /// 固定のSP上昇値
    /// </summary>
    public static int GetChargeSp()
    {
        return GetValueToInt("CHARGE_SP");
    }

    /// <summary>
    /// 最大SP値
    /// </summary>
    public static int GetSpMax()
    {
        return 500;
    }


    /// <summary>
    /// AP回復石ID
    /// </summary>
    public static int GetItemIdApStone()
    {
        return GetValueToInt("MASTER_ITEM_ID_AP_STONE");
    }

    /// <summary>
    /// 1BP単位で回復するのにかかる時間（分）
    /// </summary>
    public static int GetBpChargeTime()
    {
        return GetValueToInt("BP_CHARGE_TIME");
    }

    /// <summary>
    /// お断り後の許可できる時間（日）
    /// </summary>
    public static int GetDeleteFriendApplyTime()
    {
        return GetValueToInt("DELETE_FRIEND_APPLY_TIME");
    }

    /// <summary>
    /// 削除から行えるまでの時間
    /// </summary>
    public static int GetDeleteMailTime()
    {
        return GetValueToInt("DELETE_MAIL_TIME");
    }

    /// <summary>
    /// メール削除した時に対応できる時間制限を行うか
    /// </summary>
    public static bool GetDeleteMailTimeFlg()
    {
        // Only a positive time enables the limit. Both 0 and a missing key (-1) give false.
        return (GetDeleteMailTime() > 0);
    }

    /// <summary>
    /// フレンドポイントの最大値
    /// </summary>
    public static int GetMaxFrindPoint()
    {
        return GetValueToInt("MAX_FRIEND_POINT");
    }

    /// <summary>
    /// カジノチップの最大値
    /// </summary>
    public static int GetMaxCasinoChip()
    {
        return GetValueToInt("MAX_CASINO_CHIP");
    }
    /// <summary>
    /// ランクマが開催される「曜日」
    /// </summary>
    public static int GetRankBattleRegularWeekType()
    {
        return GetValueToInt("RANK_BATTLE_REGULAR_WEEK_TYPE");
    }

    public static DateTime GetRankBattleEndDate()
    {
        // Truncating to midnight makes the result a start of day, rather than the current time
        // plus whole days.
        DateTime now = XDate.NowDate;
        now = now.Date;
        int type = GetRankBattleRegularWeekType();

        // The day is advanced before the first comparison, so if today already matches, the result
        // is seven days ahead. DayOfWeek counts Sunday as 0 through Saturday as 6. For example, a
        // Wednesday (3) with type 5 gives Friday, two days ahead, at 00:00.
        for (int i = 0; i < 8; i++)
        {
            now = now.AddDays(1);
            if ((int)now.DayOfWeek == type)
            {
                return now;
            }
        }
        // Reached only when type is outside 0 to 6, such as -1 for a missing key. The loop has
        // then added eight days.
        return now;
    }

    public static string GetRankBattleEndDateText()
    {
        DateTime dt = GetRankBattleEndDate();
        // Counts down to the midnight found above, passed to XDate as a Unix time.
        return "あと" + XDate.GetTimeLeftText(XDate.GetUnixTime(dt));
    }

    /// <summary>
    /// ランクバトルが強制終了する時間（24時間表記）
    /// </summary>
    public static int GetRankBattleEndTurn()
    {
        return GetValueToInt("ARENA_END_TURN");
    }

    /// <summary>
    /// ランクマ参加に必要なランクポイント（ランクポイント消費回数も同義）
    /// </summary>
    public static int GetRankBattleRegularMinusRankPoint()
    {
        return GetValueToInt("RANK_BATTLE_REGULAR_MINUS_RANK_POINT");
    }
    /// <summary>
    /// ランク戦闘の回数（使用しない可能性大 サーバー参照）
    /// </summary>
    public static int GetRankBattleRegularBattleCount()
    {
        return GetValueToInt("RANK_BATTLE_REGULAR_BATTLE_COUNT");
    }

    /// <summary>
    /// 攻撃時に回復するSp量 ％表記
    /// </summary>
    public static int GetAttackHealSpSingleRate()
    {
        // Integer division drops the remainder: 250 gives 2, and any value under 100 gives 0. A
        // missing key (-1) also gives 0, and the all-target version below behaves the same.
        return GetValueToInt("SP_RECOVERY_SINGLE_RATE") / 100;
    }
    /// <summary>
    /// 全体攻撃時に回復するSp量 ％表記
    /// </summary>
    public static int GetAttackHealSpAllRate()
    {
        return GetValueToInt("SP_RECOVERY_ALL_RATE") / 100;
    }

    public static int GetFriendPointMax()
    {
        // The key here is the same one GetMaxFrindPoint reads, so the two methods
        // return the same value.
        return GetValueToInt("MAX_FRIEND_POINT");
    }
    public static int GetFriendPointByFriend()
    {
        return GetValueToInt("HELPER_FRIEND_POINT_BY_FRIEND");
    }
    public static int GetFriendPointByOther()
    {
        return GetValueToInt("HELPER_FRIEND_POINT_BY_OTHER");
    }
    /// <summary>
    /// 既に友達の場合ののFP加算数
    /// </summary>
    public static int GetFriendPointByAlready()
    {
        return GetValueToInt("HELPER_FRIEND_POINT_BY_ALREADY");
    }

    public static int GetStoreReviewRewordStone()
    {
        return GetValueToInt("STORE_REVIEW_REWARD_STONE");
    }

    /// <summary>
    /// Returned as the raw stored string; any list inside it is not split here.
    /// </summary>
    public static string GetStoreReviewRewordConditionIds()
    {
        return GetValueToString("STORE_REVIEW_REWARD_CONDITION_IDS");
    }

    public static string GetStoreReviewURL()
    {
        // Reads the Android-specific key on every platform.
        return GetValueToString("STORE_REVIEW_REWARD_URL_FOR_ANDROID");
    }

    public static string GetMailFormURL()
    {
        // A fixed address, not read from the define table.
        return "https://support.example/mailform.php";
    }

    /// <summary>
    /// チュートリアルのワールドID
    /// </summary>
    /// <returns>The tutorial world I.</returns>
    public static int GetTutorialWorldId()
    {
        // Fixed ids, not read from the table. The tutorial dungeon and its first quest share the
        // number 100101.
        return 1001;
    }
    /// <summary>
    /// チュートリアルのダンジョンID
    /// </summary>
    /// <returns>The tutorial dungeon I.</returns>
    public static int GetTutorialDungeonId()
    {
        return 100101;
    }

    /// <summary>
    /// チュートリアルのクエストID
    /// </summary>
    public static int GetTutorialQuestId1()
    {
        return 100101;
    }
    /// <summary>
    /// チュートリアルのサイド順のシナリオURL
    /// </summary>
    public static string GetTutorialScenarioURL()
    {
        // Points to the same file as GetTutorialScenarioURL2; only the labels "1" and "2" tell the
        // two tutorial scenarios apart.
        return GetADVScenarioURL() + "1/Boot.tsv";
    }
    /// <summary>
    /// チュートリアルサイド順のシナリオのラベル
    /// </summary>
    public static string GetTutorialScenarioLabel()
    {
        return "1";
    }
    /// <summary>
    /// チュートリアルのサイド順2のシナリオURL
    /// </summary>
    public static string GetTutorialScenarioURL2()
    {
        return GetADVScenarioURL() + "1/Boot.tsv";
    }    
	/// <summary>
	/// チュートリアルサイド順2のシナリオのラベル
	/// </summary>
    public static string GetTutorialScenarioLabel2()
    {
        return "2";
    }
    
	/// <summary>
    /// ログインボーナス作成要求を送る日数
    /// </summary>
    public static int GetLoginBonusIntervalCount()
    {
        return GetValueToInt("LOGIN_BONUS_INTERVAL_COUNT");
    }

    /// <summary>
    /// ダブルアップの最大使用数
    /// </summary>
    public static int GetMaxDoubleUpCount()
    {
        return GetValueToInt("MAX_POKER_DOUBLE_UP_COUNT");
    }
}
