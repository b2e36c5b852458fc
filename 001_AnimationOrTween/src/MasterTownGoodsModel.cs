/*
 * Keeps town goods master rows in a static list that Set rebuilds from JSON. Each row links to its
 * item master through a lazily cached lookup. The display name and price come from that item,
 * together with a count that is always 1 and an optional price override.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterTownGoodsModel : CommonModel {

	public MasterTownGoodsModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	private static List<MasterTownGoodsModel> list = new List<MasterTownGoodsModel>();

	public static MasterTownGoodsModel Find(Predicate<MasterTownGoodsModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterTownGoodsModel> FindAll(Predicate<MasterTownGoodsModel> match)
	{
		return list.FindAll(match);
	}

	public static void Set(object jsonString)
	{
		list = new List<MasterTownGoodsModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterTownGoodsModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	private MasterItemModel _masterItem;

	/// <summary>
	/// 表示名
	/// </summary>
	public string displayName {
		get { 
			// count is always 1, so the "×" suffix is never added. With a count of 3, it would
			// read "name×3".
			return masterItem.name + string.Empty + (count <= 1 ? string.Empty : "×" + count);
		}
	}

	// マスタータウンID
	public int masterTownId { get { return jsonObject.GetInt("master_town_id"); } }

	// 個数
	public int count { get { return 1; } }

	// 販売価格
	public int sell {
		get { 
			int masterSell = jsonObject.GetInt("sell");
			// A positive sell value in this row takes priority. Otherwise the item master's price
			// is used. Both are multiplied by count.
			if (masterSell > 0) {
				return masterSell * count;
			} else {
				return masterItem.sell * count;
			}
		}
	}

	/// <summary>
	/// アイテムマスタ
	/// </summary>
	public MasterItemModel masterItem {
		get {
			if (_masterItem == null) {
				// The lookup result is cached. If no item matches, the field stays null and the
				// lookup runs again on the next access.
				_masterItem = MasterItemModel.Find (x => x.id == jsonObject.GetInt ("master_item_id"));
			}
			return _masterItem;
		}
	}
}
