/*
 * Caches the player's quest progress as a static list. Set loads the whole list, and the Replace
 * coroutine updates it record by record. Each record reads its fields from JSON on demand, and
 * isNew and clear are worked out from count and clear.
 */
using System.Collections;
using System.Collections.Generic;

public class UserQuestModel : CommonModel
{
    #region -
	private static List<UserQuestModel> list = new List<UserQuestModel>();
	public static UserQuestModel Find(System.Predicate<UserQuestModel> match)
	{
		return list.Find(match);
	}

	public static List<UserQuestModel> FindAll(System.Predicate<UserQuestModel> match)
	{
		return list.FindAll(match);
	}

	public static UserQuestModel GetByMasterQuestId(int masterQuestId)
	{
		return Find(x => x.masterQuestId == masterQuestId);
	}

	/// <summary>
	/// Coroutine for a partial update. For each non-null entry, a status of 0 removes the record
	/// with the same id; any other status replaces that record in place or appends a new one. It
	/// yields after each add or replace but not after a removal, so the caller must iterate it to
	/// the end for every entry to apply.
	/// </summary>
	public static IEnumerator Replace(object jsonString)
	{
		if (jsonString == null)
			yield break;
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			yield break;
		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
		{
			if (rawList[i] == null)
				continue;
			UserQuestModel data = new UserQuestModel(rawList[i]);
			UserQuestModel now = list.Find(x => x.id == data.id);
			if (data.jsonObject.GetInt("status") == 0)
			{
				list.Remove(now);
			}
			else
			{
				if (now == null)
				{
					list.Add(data);
				}
				else
				{
					int index = list.FindIndex(x => x.id == data.id);
					list[index] = data;
				}
				yield return null;
			}
		}
	}

	public static void Set(object jsonString)
	{
		list = new List<UserQuestModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;
        #region -
		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserQuestModel(rawList[i]));
        #endregion
    }

	public UserQuestModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
    }

    //新規判定
    public bool    isNew
    {
        // A quest stays new until its battle count reaches 1.
        get { return count < 1; }
    }

    //クリアー判定
    public bool    clear
    {
        // Any clear value above 0 counts as cleared.
        get { return _clear > 0; }
    }

    //マスタID
    public int masterQuestId
	{
		get { return jsonObject.GetInt("master_quest_id"); }
	}
    //クリアー判定
    public int _clear
    {
        get { return jsonObject.GetInt("clear"); }
    }
    //バトル実行回数
    public int count
    {
        get { return jsonObject.GetInt("count"); }
    }
    //crear 1 条件 0 達成 1
    public int mission_1
    {
        get { return jsonObject.GetInt("mission_1"); }
    }
    //clear 2 条件 0 達成 1
    public int mission_2
    {
        get { return jsonObject.GetInt("mission_2"); }
    }
    //clear 3 条件 0 達成 1
    public int mission_3
    {
        get { return jsonObject.GetInt("mission_3"); }
    }
    #endregion
}
