/*
 * Holds the player's mission records, parsed from JSON, in a static list and in a dictionary keyed
 * by master mission id. Set rebuilds both collections from a full payload. Replace merges a
 * partial payload: entries with status 0 are dropped, and the rest are added or swapped in at
 * their list position. Replace also queues missions that have just become clear, then starts the
 * clear-window check. Each property getter reads the wrapped JSON when it is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class UserMissionModel : CommonModel
{
	/// <summary>
	/// Becomes true only after Set finishes a load; an early return on a null parse leaves it
	/// unchanged.
	/// </summary>
	public static bool IsSetOnce = false;
	public int masterMissionId { get { return jsonObject.GetInt("master_mission_id"); } }
	public bool clear { get { return jsonObject.GetInt("clear") == 1; } }
	public int value { get { return jsonObject.GetInt("value"); } }
	public int receiveFlag { get { return jsonObject.GetInt("receive_flag"); } }
	public bool isReceive { get { return receiveFlag == 1; } }

	public MasterMissionModel masterMission
	{
		get
		{
			return MasterMissionModel.Find(x=> x.id == masterMissionId);
		}
	}

	public UserMissionModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	static List<UserMissionModel> list = new List<UserMissionModel>();
	/// <summary>
	/// Keyed by masterMissionId rather than the record id, so a later record with the same master
	/// id replaces the earlier one.
	/// </summary>
	static Dictionary<int, UserMissionModel> dictionary = new Dictionary<int, UserMissionModel>();

	public static UserMissionModel Find(Predicate<UserMissionModel> match)
	{
		return list.Find(match);
	}
	public static List<UserMissionModel> FindAll(Predicate<UserMissionModel> match)
	{
		return list.FindAll(match);
	}

	public static UserMissionModel FindId(int id)
	{
		UserMissionModel model = null;
		if(dictionary.TryGetValue(id, out model)) return model;
		return null;
	}

	public static void Set(object jsonString)
	{
		// Both collections are emptied before parsing, so a null parse leaves no stale records
		// behind.
		list = new List<UserMissionModel>();
		JsonObject j = new JsonObject(jsonString);

		dictionary.Clear();
		if(j == null)return;
		List<object> l = j.GetList();
		for(int i=0;i<l.Count;i++)
		{
			UserMissionModel model = new UserMissionModel(l[i]);
			list.Add(model);
			CustomDictionary.AddOrReplase(dictionary,model.masterMissionId,model);
		}
		IsSetOnce = true;
	}


	/// <summary>
	/// As an iterator, nothing here runs until the caller enumerates it or starts it as a
	/// coroutine.
	/// </summary>
	public static IEnumerator Replace(object jsonString)
	{
		if(jsonString == null)yield break;
		JsonObject j = new JsonObject(jsonString);
		if(j == null)yield break;
		List<object> l = j.GetList();

		for(int i=0;i<l.Count;i++)
		{
			if(l[i]==null)continue;
			UserMissionModel data = new UserMissionModel(l[i]);

			//更新
            UserMissionModel now = list.Find(x => x.id == data.id);
            if (data.jsonObject.GetInt("status") == 0)
            {
                if (now != null)
                {
                    list.Remove(now);
                    dictionary.Remove(now.masterMissionId);
                }
            }
			else
            {
                if (now == null)
                {
                    list.Add(data);
                    CustomDictionary.AddOrReplase(dictionary, data.masterMissionId, data);
                }
                else
                {
                    int index = list.FindIndex(x => x.id == data.id);
                    list[index] = data;
                    CustomDictionary.AddOrReplase(dictionary, data.masterMissionId, data);
                }

                if (data.clear)
                {
                    // Only newly cleared missions are queued: a clear value going from 0 to 1 is
                    // queued, but one that stays at 1 is not.
                    if (now != null && now.clear) continue;
                    OrderDetailWindowAction.AddList(data.masterMissionId);
                }
            }
        }
        GameCore.instance.StartCoroutine(OrderDetailWindowAction.CheckMissionClearWindow());
	}
}
