/*
 * Holds per-dungeon option rows (turn thresholds and reward strings) in a static list that Set
 * replaces on each load. MasterDungeonModel.masterDungeonOption takes the first row whose
 * masterDungeonId matches. The reward properties wrap the raw strings in GameRewardModel objects,
 * creating new ones on every access.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// ダンジョンのアイテムと討伐ターン数
/// </summary>
public class MasterDungeonOptionModel : CommonModel
{
    public MasterDungeonOptionModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString as object);
    }

    static List<MasterDungeonOptionModel> list = new List<MasterDungeonOptionModel>();

    public static MasterDungeonOptionModel Find(Predicate<MasterDungeonOptionModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterDungeonOptionModel> FindAll(Predicate<MasterDungeonOptionModel> match)
    {
        return list.FindAll(match);
    }

    //解析
    public static void Set(object jsonString)
    {
        list = new List<MasterDungeonOptionModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) { return; }

        List<object> objectList = jsonObject.GetList();
        for (int i = 0; i < objectList.Count; i++)
        {
            list.Add(new MasterDungeonOptionModel(objectList[i]));
        }
    }

    /// <summary>
    /// 対象ダンジョンのマスターID
    /// </summary>
    public int masterDungeonId
    {
        get { return jsonObject.GetInt("master_dungeon_id"); }
    }

    /// <summary>
    /// 倒したら勝利になるターン数
    /// </summary>
    public int turnS
    {
        get { return jsonObject.GetInt("s_turn"); }
    }
    /// <summary>
    /// 倒したら勝利になるターン数
    /// </summary>
    public int turnA
    {
        get { return jsonObject.GetInt("a_turn"); }
    }

    /// <summary>
    /// クリアアイテムランダム
    /// </summary>
    public string sClearReward
    {
        get { return jsonObject.GetString("s_clear_reward"); }
    }
    /// <summary>
    /// 初回クリアアイテム
    /// </summary>
    public string firstClearReward
    {
        get { return jsonObject.GetString("first_clear_reward"); }
    }

    /// <summary>
    /// フルコンプ保証アイテム
    /// </summary>
    public string treasureReward
    {
        get { return jsonObject.GetString("treasure_reward"); }
    }
    /// <summary>
    /// クリアアイテムランダム
    /// </summary>
    public GameRewardModel sClearGameReward
    {
        get { return new GameRewardModel(sClearReward); }
    }
    /// <summary>
    /// 初回クリアアイテム
    /// </summary>
    public GameRewardModel firstClearGameReward
    {
        get { return new GameRewardModel(firstClearReward); }
    }

    /// <summary>
    /// フルコンプ保証アイテム
    /// </summary>
    public List<GameRewardModel> treasureGameRewards
    {
        get {
            List<GameRewardModel> gameRewardModels = new List<GameRewardModel>();
            // Both '_' and '=' split the string, so the first token becomes the reward type and
            // every later token is paired with it. For example, "3=10_20" gives "3=10" and "3=20".
            string[] spList = treasureReward.Split('_', '=');
            string typeStr = string.Empty;
            foreach (string value in spList)
            {
                // typeStr is set once, and every later token is paired with that first token
                // whatever it holds.
                if (typeStr == string.Empty)
                {
                    // An empty treasureReward splits into one empty token, which leaves typeStr
                    // empty and yields an empty list.
                    typeStr = value + string.Empty;
                }
                else
                {
                    string setReward = typeStr + "=" + value;
                    gameRewardModels.Add( new GameRewardModel(setReward));
                }
            }
            return gameRewardModels;
        }
    }
}
