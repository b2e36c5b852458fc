/*
 * Holds job-chara master records as raw JSON in a static list that Set rebuilds from a JSON array
 * and Find/FindAll search; the class adds no accessors of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterJobCharaModel : CommonModel {

	public MasterJobCharaModel(object jsonString)
	{
		this.jsonObject = new JsonObject(jsonString);
	}

	#region static method
	
	private static List<MasterJobCharaModel> list = new List<MasterJobCharaModel>();
	
	public static MasterJobCharaModel Find(System.Predicate<MasterJobCharaModel> match)
	{
		return list.Find(match);
	}
	
	public static List<MasterJobCharaModel> FindAll(System.Predicate<MasterJobCharaModel> match)
	{
		return list.FindAll(match);
	}
	
	/// <summary>
	/// Replaces the whole list; until the first call, Find returns null and FindAll an empty list.
	/// </summary>
	public static void Set(object jsonString)
	{
		MasterJobCharaModel.list = new List<MasterJobCharaModel>();
		
		JsonObject jsonObject = new JsonObject(jsonString);
		
		if (jsonObject == null) return;
		
		List<object> list = jsonObject.GetList();
		
		for (int i = 0; i < list.Count; i++)
		{
			MasterJobCharaModel.list.Add(new MasterJobCharaModel(list[i]));
		}
	}
	
	#endregion
}
