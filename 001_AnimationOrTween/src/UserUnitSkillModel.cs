/*
 * Caches the skills added to user units, filled by Set or merged by Replace; each record links a
 * user_unit_id to a master_skill_id. GetAddSkills returns every cached record for one unit.
 * masterSkill resolves the skill definition through MasterSkillModel and gives null when it is
 * absent.
 */
using System.Collections;
using System.Collections.Generic;

public class UserUnitSkillModel : CommonModel
{
	private static List<UserUnitSkillModel> list = new List<UserUnitSkillModel>();

    
    public static UserUnitSkillModel Find(System.Predicate<UserUnitSkillModel> match)
	{
		return list.Find(match);
	}


	public static List<UserUnitSkillModel> FindAll(System.Predicate<UserUnitSkillModel> match)
	{
		return list.FindAll(match);
	}

	public static List<UserUnitSkillModel> GetAddSkills(int userUnitId)
	{
		return FindAll(x => x.userUnitId == userUnitId);
	}

	public static void Set(object jsonString)
	{
		list = new List<UserUnitSkillModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;

		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserUnitSkillModel(rawList[i]));
	}

	public UserUnitSkillModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	/// <summary>
	/// Overrides the base property so that it reads user_unit_id from this record's JSON.
	/// </summary>
	public override int userUnitId
	{
		get { return jsonObject.GetInt("user_unit_id"); }
	}

	public int masterSkillId
	{
		get { return jsonObject.GetInt("master_skill_id"); }
	}

	public MasterSkillModel masterSkill
	{
		get { return MasterSkillModel.Find(x => x.id == masterSkillId); }
	}

	/// <summary>
	/// Status 0 removes the record with the matching id; other entries replace in place or are
	/// appended, and the coroutine yields after each, so updates apply only as far as the caller
	/// has iterated it.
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
			UserUnitSkillModel data = new UserUnitSkillModel(rawList[i]);
			UserUnitSkillModel now = list.Find(x => x.id == data.id);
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
}
