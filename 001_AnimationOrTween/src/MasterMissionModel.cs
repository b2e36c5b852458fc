/*
 * Holds mission rows and decides, together with the player's UserMissionModel data, which missions
 * are shown, cleared and still waiting for their reward. FindCategoryList keeps the open missions
 * of one category. isOpen requires the prerequisite and show conditions to be cleared, adds a time
 * window for event missions, and hides achievements once they are cleared and received. The
 * category checks scan these open lists for a cleared mission whose reward has not been received.
 * Progress text and rate compare the user's value with a target read from value1, value2 or
 * value3, depending on the mission type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class MasterMissionModel : CommonModel
{
    /// <summary>
    /// Parsed once by XDate.GetUnixTime and reused on later reads.
    /// </summary>
    int? _startDateUnixTime;
    int? _endDateUnixTime;

    public MasterMissionModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    static List<MasterMissionModel> list = new List<MasterMissionModel>();
    /// <summary>
    /// A single static event shared by all missions; Set does not replace it.
    /// </summary>
    public static UnityEvent callbackMissionRecieve = new UnityEvent();

    // カテゴリー (MissionCategory)
    public static class Priority
    {
        public const int NORMAL = MissionCategory.Normal;
        public const int UNIT = MissionCategory.Special;
        public const int DAILY = MissionCategory.Daily;
        public const int BEGINNER = MissionCategory.Event;
    }

    //Find
    public static MasterMissionModel Find(System.Predicate<MasterMissionModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static List<MasterMissionModel> FindAll(System.Predicate<MasterMissionModel> match)
    {
        return list.FindAll(match);
    }
    public static List<MasterMissionModel> FindCategoryList(int categoty)
    {
        // User state is read on every call, so the result reflects the current clear and receive
        // flags. FindAll returns a new list, so callers may sort or change it without touching the
        // master list.
        var resultList = FindAll(x => x.category == categoty && x.isOpen);
        return resultList;
    }

    public static bool isMissionNotRecieveAll()
    {
        // Returns at the first category holding a cleared mission whose reward has not been
        // received.
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.NORMAL))
        {
            return true;
        }
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.DAILY))
        {
            return true;
        }
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.ACHIVEMENT))
        {
            return true;
        }
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.EVENT))
        {
            return true;
        }
        return false;
    }

    public static int GetShowMissionCategoryRecieve()
    {
        // Checks event before achievement, unlike isMissionNotRecieveAll. When nothing is pending,
        // NORMAL is returned.
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.NORMAL))
        {
            return (int)MissionCategoryId.NORMAL;
        }
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.DAILY))
        {
            return (int)MissionCategoryId.DAILY;
        }
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.EVENT))
        {
            return (int)MissionCategoryId.EVENT;
        }
        if (isMissionCategoryNotRecieve((int)MissionCategoryId.ACHIVEMENT))
        {
            return (int)MissionCategoryId.ACHIVEMENT;
        }
        return (int)MissionCategoryId.NORMAL;
    }

    public static bool isMissionCategoryNotRecieve(int cate)
    {
        bool isNotRecieve = false;
        var resultList = FindCategoryList(cate);
        foreach (var missionModel in resultList)
        {
            // Skips uncleared missions and missions already received. The first cleared and
            // unreceived mission ends the scan with true, and an empty category gives false.
            if (!missionModel.isClear)
            {
                continue;
            }
            if (missionModel.isRecieve)
            {
                continue;
            }
            isNotRecieve = true;
            break;
        }
        return isNotRecieve;
    }

    public static List<MasterMissionModel> FindCategoryListSort(int category)
    {
        var list = FindCategoryList(category);
        // Uncleared missions sort before cleared ones, then by ascending priority, then by
        // ascending id. For example, an uncleared mission with priority 5 comes before a cleared
        // mission with priority 1.
        list.Sort((x, y) =>
        {
            if (x.isClear != y.isClear)
            {
                return x.isClear ? 1 : -1;
            }
            int result = (x.priority - y.priority);
            return result == 0 ? x.id - y.id : result;
        });
        return list;
    }

    //Set
    public static void Set(object jsonString)
    {
        list = new System.Collections.Generic.List<MasterMissionModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        System.Collections.Generic.List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterMissionModel(tmpList[i]));
        }
    }

    public int rewardType
    {
        get
        {
            return jsonObject.GetInt("reward_type");
        }
    }
    public int rewardId
    {
        get
        {
            return jsonObject.GetInt("reward_id");
        }
    }
    public int rewardValue
    {
        get
        {
            return jsonObject.GetInt("reward_value");
        }
    }
    public string detail
    {
        get
        {
            return jsonObject.GetString("detail");
        }
    }
    public int category
    {
        get
        {
            return jsonObject.GetInt("category");
        }
    }
    public int conditionId
    {
        get
        {
            return jsonObject.GetInt("condition_id");
        }
    }
    public int showConditionId
    {
        get
        {
            return jsonObject.GetInt("show_condition_id");
        }
    }
    public int type
    {
        get
        {
            return jsonObject.GetInt("type");
        }
    }
    public string value1
    {
        get
        {
            return jsonObject.GetString("value1");
        }
    }
    public string value2
    {
        get
        {
            return jsonObject.GetString("value2");
        }
    }
    public string value3
    {
        get
        {
            return jsonObject.GetString("value3");
        }
    }
    public int priority
    {
        get
        {
            return jsonObject.GetInt("priority");
        }
    }
    public string startDate
    {
        get
        {
            return jsonObject.GetString("start_date");
        }
    }
    public string endDate
    {
        get
        {
            return jsonObject.GetString("end_date");
        }
    }
    public int startDateUnixTime
    {
        get
        {
            if (!_startDateUnixTime.HasValue)
            {
                _startDateUnixTime = XDate.GetUnixTime(startDate);
            }
            return _startDateUnixTime.Value;
        }
    }
    public int endDateUnixTime
    {
        get
        {
            if (!_endDateUnixTime.HasValue)
            {
                _endDateUnixTime = XDate.GetUnixTime(endDate);
            }
            return _endDateUnixTime.Value;
        }
    }

    /// <summary>ミッション開始条件ミッションID情報取得</summary>
    MasterMissionModel _masterMissionToConditionId;
    /// <summary>
    /// A missing prerequisite mission is not cached, so every read searches again.
    /// </summary>
    public MasterMissionModel masterMissionToConditionId { get { if (_masterMissionToConditionId == null) { _masterMissionToConditionId = Find(x => x.id == conditionId); } return _masterMissionToConditionId; } }

    /// <summary>ミッション開始条件ユーザーデータ情報取得</summary>
    public UserMissionModel userMissionToConditionId { get { return UserMissionModel.FindId(conditionId); } }

    public UserMissionModel userMissionToShowConditionId { get { return UserMissionModel.FindId(showConditionId); } }
    public UserMissionModel userMissionToId { get { return UserMissionModel.FindId(id); } }
    public GameRewardModel rewardInfo
    {
        get
        {
            // A new GameRewardModel is built on every read.
            return new GameRewardModel(rewardType, rewardId, rewardValue);
        }
    }
    /// <summary>
    /// リストに表示されているかどうか
    /// </summary>
    public bool isOpen
    {
        get
        {
            // Hidden unless isShow holds. An event mission must also fall inside its start and end
            // time, and a cleared achievement whose reward was received stays hidden.
            bool bl = false;
            if (isShow)
            {
                bl = true;
            }
            if (bl)
            {
                if (isTimeLeft)
                {
                    bl = XDate.IsOpen(startDateUnixTime, endDateUnixTime) ? true : false;
                }

                if (category == (int)MissionCategoryId.ACHIVEMENT && isClear && isRecieve) { bl = false; }
            }
            return bl;
        }
    }
    /// <summary>
    /// ユーザデータからの表示判定を出す
    /// </summary>
    private bool isShow
    {
        get
        {
            // A conditionId of 0 means there is no prerequisite; otherwise the user's record of
            // that mission must be cleared. The same rule then applies to showConditionId, so both
            // conditions must be met.
            if (conditionId == 0 || (userMissionToConditionId != null && userMissionToConditionId.clear))
            {
                return showConditionId == 0 || (userMissionToShowConditionId != null && userMissionToShowConditionId.clear);
            }
            return false;
        }
    }

    /// <summary>クリア</summary>
    public bool isClear { get { if (userMissionToId == null) { return false; } return userMissionToId.clear; } }
    /// <summary>報酬取得済</summary>
    public bool isRecieve { get { if (userMissionToId == null) { return false; } return userMissionToId.isReceive; } }

    /// <summary>時間制限ありのミッションか</summary>
    private bool isTimeLeft { get { return this.category == (int)MissionCategoryId.EVENT; } }

    public string GetTimeLeftText()
    {
        if (isTimeLeft)
        {
            // Only event missions have a time limit. The end time is parsed again here, and the
            // remaining-time text gets a fixed label in front.
            return "あと" + GetTimeLeftText(XDate.GetUnixTime(endDate));
        }
        return string.Empty;
    }

    string GetTimeLeftText(int end_time)
    {
        return XDate.GetTimeLeftText(end_time);
    }

    int achivementMaxSize
    {
        get
        {
            string valueText = string.Empty;
            // The target comes from value1 for this first group of types, value3 for the next
            // group, a fixed 1 for PT_ALL_LIMIT, and value2 for all other types.
            if (type == (int)MissionType.BATTLEWIN || type == (int)MissionType.BATTLECONTINUE || type == (int)MissionType.RARELIMIT
            || type == (int)MissionType.MAKEELEMENT || type == (int)MissionType.ELEMENTLIMIT || type == (int)MissionType.JOBLIMIT
            || type == (int)MissionType.POINTLIMIT || type == (int)MissionType.CHCOUNT || type == (int)MissionType.BATTLECLASS)
            {
                valueText = value1;
            }
            else if (type == (int)MissionType.LVUP || type == (int)MissionType.COMBOCOUNT || type == (int)MissionType.PROCOUNT || type == (int)MissionType.SEX || type == (int)MissionType.TYPE)
            {
                valueText = value3;
            }
            else if (type == (int)MissionType.PT_ALL_LIMIT)
            {
                valueText = "1";
            }
            else
            {
                valueText = value2;
            }
            var result = 1;
            // If the text is not a number, TryParse sets result to 0, so the target becomes 0 and
            // achivementRate returns 0.
            if (int.TryParse(valueText, out result))
            {
                return result;
            }
            return result;
        }
    }

    int achivement
    {
        get
        {
            var data = userMissionToId;
            if (data != null)
            {
                // Missions without a user record count as 0 progress.
                return data.value;
            }
            return 0;
        }
    }
    public float achivementRate
    {
        get
        {
            var maxSize = (float)achivementMaxSize;
            var achivementSize = (float)achivement;
            // The rate is not clamped, so progress 7 against a target of 5 gives 1.4. A target of
            // 0 returns 0 instead of dividing by zero.
            if (maxSize > 0)
            {
                return achivementSize / maxSize;
            }
            return 0;
        }
    }
    public string achivementText
    {
        get
        {
            int nowAchivementSize = achivement;
            int achivementMaxSize1 = achivementMaxSize;
            // The shown progress is capped at the target, so 7 of 5 reads 5/5.
            if (nowAchivementSize >= achivementMaxSize1)
            {
                nowAchivementSize = achivementMaxSize1;
            }
            return nowAchivementSize + "/" + achivementMaxSize1;
        }
    }

    public bool isDetailWindow
    {
        get
        {
            // Every mission reports true.
            return true;
        }
    }

    /// <summary>
    /// 通常ミッションか
    /// </summary>
    public bool isNormalMission
    {
        get { return category == (int)MissionCategoryId.NORMAL; }
    }

    public string categoryName
    {
        get
        {
            // Display names for the four categories; any other category gives an empty string.
            switch (category)
            {
                case (int)MissionCategoryId.NORMAL:
                    return "冒険";
                case (int)MissionCategoryId.ACHIVEMENT:
                    return "実績";
                case (int)MissionCategoryId.DAILY:
                    return "デイリー";
                case (int)MissionCategoryId.EVENT:
                    return "イベント";
            }
            return string.Empty;
        }
    }
}
