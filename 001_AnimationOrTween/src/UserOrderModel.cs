/*
 * Keeps a static cache of order records that Set rebuilds from a JSON list, queried by predicate
 * through Find and FindAll. Each record wraps its own JsonObject and reads its fields on demand.
 */
using System.Collections.Generic;

public class UserOrderModel : CommonModel
{
	private static List<UserOrderModel> list = new List<UserOrderModel>();
	public static UserOrderModel Find(System.Predicate<UserOrderModel> match)
	{
		return list.Find(match);
	}

	public static List<UserOrderModel> FindAll(System.Predicate<UserOrderModel> match)
	{
		return list.FindAll(match);
	}

	public static void Set(object jsonString)
	{
		// The cache is replaced before parsing starts, so earlier records never survive a call to
		// Set.
		list = new List<UserOrderModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;

		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserOrderModel(rawList[i]));
	}

	public UserOrderModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}
	public int masterOrderId
	{
		get { return jsonObject.GetInt("master_order_id"); }
	}
	public int receiveReward
	{
		get { return jsonObject.GetInt("receive_reward"); }
	}
	public int clear
	{
		get { return jsonObject.GetInt("clear"); }
	}
	public int value
	{
		get { return jsonObject.GetInt("value"); }
	}
	public int data
	{
		get { return jsonObject.GetInt("data"); }
	}

	public bool isClear
	{
		// Only a clear value of exactly 1 counts as cleared; 0, 2 or any other number gives false.
		get { return clear == 1; }
	}
}
