/*
 * Caches the player's unit-book entries, loaded by Set or merged by Replace, and offers filtered
 * views of them. GetBooks selects entries by get_flg. GetPossibleSetCrystal selects entries with a
 * positive trans_count whose master unit has the given element. settingCount counts the cached
 * user units whose crystal equals this entry's master unit id.
 */
using System.Collections;
using System.Collections.Generic;

public class UserUnitBookModel : CommonModel
{
	private static List<UserUnitBookModel> list = new List<UserUnitBookModel>();
	public static UserUnitBookModel Find(System.Predicate<UserUnitBookModel> match)
	{
		return list.Find(match);
	}

	public static List<UserUnitBookModel> FindAll(System.Predicate<UserUnitBookModel> match)
	{
		return list.FindAll(match);
	}

	public static List<UserUnitBookModel> GetBooks()
	{
		// Only a get_flg of exactly 2 qualifies; other non-zero values are left out.
		return list.FindAll(x => x.getFlg == 2);
	}

	public static List<UserUnitBookModel> GetPossibleSetCrystal(int element)
	{
		return list.FindAll(x => x.transCount > 0 && x.masterUnit.element == element);
	}

	/// <summary>
	/// Status 0 removes the entry with that id; anything else replaces the existing entry or is
	/// appended. The coroutine yields after each replace or append, so entries apply only as far as
	/// the caller iterates it.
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
			UserUnitBookModel data = new UserUnitBookModel(rawList[i]);
			UserUnitBookModel now = list.Find(x => x.id == data.id);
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
		list = new List<UserUnitBookModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;

		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserUnitBookModel(rawList[i]));
	}

	public UserUnitBookModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	public int getFlg
	{
		get { return jsonObject.GetInt("get_flg"); }
	}

	public int transCount
	{
		get { return jsonObject.GetInt("trans_count"); }
	}

	public int settingCount
	{
		get { return UserUnitModel.GetEquipCrystalCount(masterUnit.id); }
	}
}
