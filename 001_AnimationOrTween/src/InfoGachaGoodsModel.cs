/*
 * Keeps a static list of records parsed from a JSON array. Set replaces that list with one model
 * per array element. Find and FindAll search it with a predicate, so every lookup comes back empty
 * until Set has run.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 確定排出4レアモデル.
/// </summary>
public class InfoGachaGoodsModel : CommonModel
{
	public InfoGachaGoodsModel(object jsonString)
	{
		this.jsonObject = new JsonObject(jsonString);
	}
	
	static List<InfoGachaGoodsModel> list = new List<InfoGachaGoodsModel>();
	public static InfoGachaGoodsModel Find(Predicate<InfoGachaGoodsModel> match)
	{
		return list.Find(match);
	}
	
	public static List<InfoGachaGoodsModel> FindAll(Predicate<InfoGachaGoodsModel> match)
	{
		return list.FindAll(match);
	}

	public static void Set(object jsonString)
	{
    list = new List<InfoGachaGoodsModel>();
		var json = new JsonObject(jsonString);
		if (json == null) return;
		var list_ = json.GetList();
		for (int i=0; i<list_.Count; i++)
		{
			list.Add(new InfoGachaGoodsModel(list_[i]));
		}
	}
}
