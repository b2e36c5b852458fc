/*
 * Holds order rows, each belonging to an event master and carrying a condition and a reward. Set
 * loads the rows into a static list. The condition ids are parsed from a comma-separated string.
 * Clear state and progress come from the player's UserOrderModel row with the same master order
 * id.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterOrderModel : CommonModel
{
    public MasterOrderModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    static List<MasterOrderModel> list = new List<MasterOrderModel>();

    //Find
    public static MasterOrderModel Find(System.Predicate<MasterOrderModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static List<MasterOrderModel> FindAll(System.Predicate<MasterOrderModel> match)
    {
        return list.FindAll(match);
    }

    //Set
    public static void Set(object jsonString)
    {
        // The list is replaced before parsing, so a reload drops every earlier row.
        list = new List<MasterOrderModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterOrderModel(tmpList[i]));
        }
    }

    /// <summary>分類</summary>
    public int type { get { return jsonObject.GetInt("type"); } }
    /// <summary>依頼文タイトル</summary>
    public string title { get { return jsonObject.GetString("title"); } }
    /// <summary>依頼文</summary>
    public string detail { get { return jsonObject.GetString("detail"); } }
    /// <summary>順番</summary>
    public int number { get { return jsonObject.GetInt("number"); } }
    /// <summary>所属イベントマスターId</summary>
    public int masterEventId { get { return jsonObject.GetInt("master_event_id"); } }
    /// <summary>依頼報酬アイテムID</summary>
    public int masterRewardId { get { return jsonObject.GetInt("master_reward_id"); } }
    /// <summary>条件種類</summary>
    public int conditionType { get { return jsonObject.GetInt("condition_type"); } }
    /// <summary>条件値</summary>
    public int conditionValue { get { return jsonObject.GetInt("condition_value"); } }
    /// <summary>条件用ID</summary>
    public string conditionData { get { return jsonObject.GetString("condition_data"); } }
    /// <summary>報酬種類</summary>
    public int rewardType { get { return jsonObject.GetInt("reward_type"); } }
    /// <summary>報酬ID</summary>
    public int rewardId { get { return jsonObject.GetInt("reward_id"); } }
    /// <summary>報酬値</summary>
    public int rewardValue { get { return jsonObject.GetInt("reward_value"); } }

    /// <summary>条件用Idリスト</summary>
    public List<int> conditionDataIdList
    {
        get
        {
            List<int> list = new List<int>();
            // An empty string gives an empty list, and "3,5,8" gives 3, 5 and 8. Each part goes
            // through int.Parse, so a part that is not a whole number, such as the empty piece
            // after a trailing comma, throws FormatException.
            if (conditionData != string.Empty)
            {
                string[] arr = conditionData.Split(',');
                foreach (string str in arr)
                {
                    list.Add(int.Parse(str));
                }
            }
            return list;
        }
    }

    public UserOrderModel userOrder
    {
        get
        {
            // Not cached: each read searches UserOrderModel again, so the value follows the latest
            // user data.
            return UserOrderModel.Find(x => x.masterOrderId == id);
        }
    }

    public bool isClear
    {
        get
        {
            // An order without a user row counts as not cleared.
            return userOrder != null && userOrder.isClear;
        }
    }

    public int userOrderValue
    {
        get
        {
            // Without a user row, the progress is 0.
            return userOrder == null ? 0 : userOrder.value;
        }
    }
}
