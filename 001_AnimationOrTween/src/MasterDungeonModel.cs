/*
 * Holds dungeon master rows in a static list filled by Set, which drops the previous list first.
 * Most properties read the row's JSON on every access, while masterWorld is looked up from
 * MasterWorldModel and cached. Availability and progress come from other tables. isOpen checks the
 * world's condition type and then whether the prerequisite dungeon has a clear record in
 * UserDungeonModel. GetOpenQuest collects MasterQuestModel rows by consecutive section number.
 * Atlases, BGM and scenario paths are handed on to GameCore and MasterDefineModel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterDungeonModel : CommonModel
{
    /// <summary>
    /// Cache for masterWorld. It stays null while no world matches, so that lookup is repeated on
    /// each access.
    /// </summary>
    private MasterWorldModel _masterWorld = null;

	public MasterDungeonModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString as object);
	}

	static List<MasterDungeonModel> list = new List<MasterDungeonModel>();

    public static MasterDungeonModel Find(Predicate<MasterDungeonModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterDungeonModel> FindAll(Predicate<MasterDungeonModel> match)
	{
		return list.FindAll(match);
	}

    public static List<MasterDungeonModel> GetOpens(int masterWorldId)
    {
        // Each row evaluates isOpen, which may search the dungeon list and the user records in
        // turn.
        return FindAll(x => x.isOpen && x.masterWorldId == masterWorldId);
    }

    //解析
    public static void Set(object jsonString)
    {
        list = new List<MasterDungeonModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) { return; }

        List<object> objectList = jsonObject.GetList();
        for (int i = 0; i < objectList.Count; i++)
        {
            list.Add(new MasterDungeonModel(objectList[i]));
        }
    }

    public int masterWorldId
    {
        get { return jsonObject.GetInt( "master_world_id"); }
    }

    /// <summary>
    /// 表示条件
    /// </summary>
    public int conditionId
    {
        get { return jsonObject.GetInt("condition_id"); }
    }
    /// <summary>
    /// 補足説明
    /// </summary>
    public string detail
    {
        get { return jsonObject.GetString("detail"); }
    }
    /// <summary>
    /// マーク
    /// </summary>
    public int mark
    {
        get { return jsonObject.GetInt("mark"); }
    }
    /// <summary>
    /// 消化継続可能ターン数
    /// </summary>
    public int continueMode
    {
        get { return jsonObject.GetInt("continue_mode"); }
    }
    /// <summary>
    /// アイテム利用モード
    /// </summary>
    public int item_mode
    {
        get { return jsonObject.GetInt("item_mode"); }
    }
    /// <summary>
    /// BGM
    /// </summary>
    public int bgm
    {
        get { return jsonObject.GetInt("bgm"); }
    }
    /// <summary>
    /// バナー
    /// </summary>
    public int image
    {
        get { return jsonObject.GetInt("image"); }
    }
    /// <summary>
    /// 背景バナー
    /// </summary>
    public int bg
    {
        get { return jsonObject.GetInt("bg"); }
    }
    /// <summary>
    /// クリア後のAP取得
    /// </summary>
    public int apNum
    {
        get { return jsonObject.GetInt("ap"); }
    }

    /// <summary>
    /// シナリオ
    /// </summary>
    public int scenarioNum
    {
        get { return jsonObject.GetInt("scenario_number"); }
    }
    /// <summary>
    /// シナリオラベル
    /// </summary>
    public int scenarioLabelNum
    {
        get { return jsonObject.GetInt("scenario_label"); }
    }
    /// <summary>
    /// シナリオの補足説明
    /// </summary>
    public string scenarioDetail
    {
        get { return jsonObject.GetString("scenario_detail"); }
    }

    public string atlasName
    {
        get
        {
            return "dungeon_" + image;
        }
    }

    public UIAtlas atlas
    {
        get
        {
            // CreateAtlas is called on every read. The name comes from atlasName, e.g. image 12
            // gives "dungeon_12".
            return GameCore.instance.CreateAtlas(atlasName).GetComponent<UIAtlas>();
        }
    }
    public UIAtlas bgAtlas
    {
        get
        {
            return GameCore.instance.CreateAtlas(bgAtlasName).GetComponent<UIAtlas>();
        }
    }
    public string bgAtlasName
    {
        get
        {            
            return "bg_" + bg;
        }
    }

    /// <summary>
    /// このダンジョンのBGMを再生
    /// </summary>
    public void PlayBGM()
    {
        GameCore.instance.PlayBGM(bgm);
    }

    public MasterWorldModel masterWorld
    {
        get
        {
            if (_masterWorld == null)
            {
                _masterWorld = MasterWorldModel.Find(x => x.id == masterWorldId);
            }
            return _masterWorld;
        }
    }

    public string spriteName
    {
        get
        {
            // D2 pads to two digits: mark 5 gives "map_icon_05", while 123 stays "map_icon_123".
            return "map_icon_" + jsonObject.GetInt("mark").ToString("D2");
        }
    }

    public bool isOpen
    {
        get
        {
            // A conditionId below 1 means no prerequisite.
            if (conditionId < 1) { return true; }
            if (masterWorld == null) { return false; }

            // In worlds of type AnyItem the dungeon is open here, and conditionId then holds an
            // item id, read through masterItem.
            if (masterWorld.conditionType == (int)MasterWorldModel.ConditionType.AnyItem)
            {
                return true;
            }

            // Otherwise conditionId names another dungeon, which must have a clear record. For
            // example, conditionId 100101 opens this dungeon once dungeon 100101 is cleared.
            MasterDungeonModel md = Find(x => x.id == conditionId);
            if (md == null) { return false; }

            return md.isClear;
        }
    }

    public MasterItemModel masterItem
    {
        get
        {
            if (masterWorld == null) { return null; }

            if (masterWorld.conditionType == (int)MasterWorldModel.ConditionType.AnyItem)
            {
                return MasterItemModel.Find(x => x.id == conditionId);
            }
            return null;
        }
    }

    public bool isClear
    {
        get
        {
            UserDungeonModel find = UserDungeonModel.Find(x => x.masterDungeonId == id);
            return ((find != null) && (find.isClear));
        }
    }
    public bool isClearS
    {
        get
        {
            UserDungeonModel ud = UserDungeonModel.Find(x => x.masterDungeonId == id);
            return ((ud != null) && (ud.isClearS));
        }
    }

    public bool isNew
    {
        get
        {
            UserDungeonModel ud = UserDungeonModel.Find(x => x.masterDungeonId == id);
            // New means the user has no record for this dungeon at all, cleared or not.
            return (ud == null);
        }
    }

    public MasterDungeonOptionModel masterDungeonOption
    {
        get
        {
            return MasterDungeonOptionModel.Find(x => x.masterDungeonId == id);
        }
    }

    /// <summary>
    /// 開放されているクエストを取得
    /// </summary>
    public List<MasterQuestModel> GetOpenQuest()
    {
        List<MasterQuestModel> quests = new List<MasterQuestModel>();
        int section = 1;

        MasterQuestModel quest = null;
        // Sections are taken from 1 upward, and the loop stops at the first missing number.
        // Sections 1, 2 and 4 return only 1 and 2, and a dungeon without section 1 returns an
        // empty list.
        while ((quest = MasterQuestModel.Find(x => x.masterDungeonId == id && x.section == section)) != null)
        {
            quests.Add(quest);
            section++;
        }

        return quests;
    }

    /// <summary>
    /// 現在ダンジョンの最後のクエストを取得
    /// </summary>
    public MasterQuestModel GetLastQuest()
    {
        List<MasterQuestModel> quests = GetOpenQuest();
        // The last quest is the end of that consecutive run, not the highest section number
        // stored.
        return CustomList.GetLast(quests);
    }

    /// <summary>
    /// 最後のクエストのbossを取得
    /// </summary>
    public MasterEnemyModel GetLastQuestBoss()
    {
        MasterQuestModel quest = GetLastQuest();
        if (quest != null)
        {
            // The boss is the enemy whose id equals the quest's bossTroopId.
            return MasterEnemyModel.Find(x => x.id == quest.bossTroopId);
        }
        return null;
    }

    /// <summary>
    /// シナリオを設定しているか確認
    /// </summary>
    public bool IsStory()
    {
        // A story is assumed when either the scenario number or the label is nonzero.
        if (scenarioNum == 0 && scenarioLabelNum == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// シナリオのパスを取得
    /// </summary>
    public string ScenarioURL()
    {
        // Example: scenarioNum 3 gives the ADV scenario root plus "3/Boot.tsv".
        return MasterDefineModel.GetADVScenarioURL() + scenarioNum + "/Boot.tsv";
    }

    /// <summary>
    /// シナリオのラベルを取得
    /// </summary>
    public string ScenarioLabel()
    {
        return scenarioLabelNum.ToString();
    }

    public string ContinueText()
    {
        // Negative means unlimited and 0 means none. A positive count such as 2 gives "2回まで可能".
        if (continueMode < 0)
            return "可能";
        else if (continueMode == 0)
            return "不可能";
        else
            return continueMode + "回まで可能";
    }
};
