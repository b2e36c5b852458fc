/*
 * Caches the player's stone purchase records, filled by Set or merged by the Replace coroutine. A
 * stored purchase count only holds within the current period of the linked MasterStoneModel. Once
 * isReset finds the last purchase date in an earlier year, month or day than XDate.NowDate, count
 * reports 0.
 */
using System.Collections;
using System.Collections.Generic;

public class UserStoneModel : CommonModel
{
	private static List<UserStoneModel> list = new List<UserStoneModel>();
	public static UserStoneModel Find(System.Predicate<UserStoneModel> match)
	{
		return list.Find(match);
	}

	public static List<UserStoneModel> FindAll(System.Predicate<UserStoneModel> match)
	{
		return list.FindAll(match);
	}

	/// <summary>
	/// Status 0 removes the record with that id; other entries replace in place or are appended,
	/// with a yield after each.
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
			UserStoneModel data = new UserStoneModel(rawList[i]);
			UserStoneModel now = list.Find(x => x.id == data.id);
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

	public int count
	{
		// Each read parses the date and looks up the master record again.
		get { return isReset ? 0 : jsonObject.GetInt("count"); }
	}

	public bool isReset
	{
		// The period type is checked in the order infinite, yearly, monthly, daily, and a type
		// matching none of these never resets. For example, a daily stone bought on 31 Jan and
		// read on 1 Feb has a different day, so count becomes 0.
		get
		{
			System.DateTime lastdate = this.lastdate;
			System.DateTime now = XDate.NowDate;
			MasterStoneModel model = this.masterStone;
			if (model.isTypeInfinite)
			{
				return false;
			}
			else if (model.isTypeYear)
			{
				if (lastdate.Year != now.Year)
				{
					return true;
				}
			}
			else if (model.isTypeMonthly)
			{
				if (lastdate.Year != now.Year || lastdate.Month != now.Month)
				{
					return true;
				}
			}
			else if (model.isTypeDaily)
			{
				if (lastdate.Day != now.Day || lastdate.Month != now.Month || lastdate.Year != now.Year)
				{
					return true;
				}
			}
			return false;
		}
	}

	public System.DateTime lastdate
	{
		// The string goes through DateTime.Parse on every read, and a malformed value makes it
		// throw.
		get { return System.DateTime.Parse(jsonObject.GetString("last_purchase_date")); }
	}

	public int masterStoneId
	{
		get { return jsonObject.GetInt("master_stone_id"); }
	}

	private MasterStoneModel masterStone
	{
		get
		{
			int id = this.masterStoneId;
			return MasterStoneModel.Find(x => x.id == id);
		}
	}

	public static void Set(object jsonString)
	{
		list = new List<UserStoneModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;

		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserStoneModel(rawList[i]));
	}

	public UserStoneModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
}
