/*
 * Holds job-equip master records in a static list loaded by Set and searched by Find/FindAll. It
 * turns each record's underscore-separated item_type string into a list of integers, which is
 * built on first access to types and reused afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterJobEquipModel : CommonModel {

	public MasterJobEquipModel(object jsonString)
	{
		this.jsonObject = new JsonObject(jsonString);
	}
	
	#region static method
	
	private static List<MasterJobEquipModel> list = new List<MasterJobEquipModel>();
	
	public static MasterJobEquipModel Find(System.Predicate<MasterJobEquipModel> match)
	{
		return list.Find(match);
	}
	
	public static List<MasterJobEquipModel> FindAll(System.Predicate<MasterJobEquipModel> match)
	{
		return list.FindAll(match);
	}
	
	public static void Set(object jsonString)
	{
		MasterJobEquipModel.list = new List<MasterJobEquipModel>();
		
		JsonObject jsonObject = new JsonObject(jsonString);
		
		if (jsonObject == null) return;
		
		List<object> list = jsonObject.GetList();
		
		for (int i = 0; i < list.Count; i++)
		{
			MasterJobEquipModel.list.Add(new MasterJobEquipModel(list[i]));
		}
	}
	
	#endregion

	private string itemType { get { return this.jsonObject.GetString("item_type"); } }	// "9_10_11_303"

	private List<int> _types = null;
	/// <summary>
	/// Splits on '_' and parses each piece, so "9_10_11_303" becomes 9, 10, 11, 303; a piece that
	/// is not an integer makes int.Parse throw. Callers get the cached list itself, so any change
	/// they make to it persists.
	/// </summary>
	public List<int> types
	{
		get
		{
			if (_types == null) {
				_types = new List<int>();
				var itemTypeList = itemType.Split('_');
				foreach(var item in itemTypeList) {
					_types.Add(int.Parse(item));
				}
			}
			return _types;
		}
	}
}
