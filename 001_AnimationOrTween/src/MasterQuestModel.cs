/*
 * Keeps quest master rows in a static list that Set rebuilds from a JSON array and Find or FindAll
 * query. Each property reads its value from the row's JSON when called, so nothing is cached per
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterQuestModel : CommonModel {

	public MasterQuestModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	private static List<MasterQuestModel> list = new List<MasterQuestModel>();

	/// <summary>
	/// List.Find returns the first row in load order that satisfies the predicate, or null if none
	/// does.
	/// </summary>
	public static MasterQuestModel Find(Predicate<MasterQuestModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterQuestModel> FindAll(Predicate<MasterQuestModel> match)
	{
		return list.FindAll(match);
	}

	/// <summary>
	/// The old list is dropped before parsing, so rows from an earlier call never remain. One model
	/// is built per array element, and the JSON array order is kept.
	/// </summary>
	public static void Set(object jsonString)
	{
		list = new List<MasterQuestModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterQuestModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	// ワールドid
	public int masterWorldId { get { return jsonObject.GetInt("master_world_id"); } }

	// ダンジョンid
	public int masterDungeonId { get { return jsonObject.GetInt("master_dungeon_id"); } }

	// バトル回数
	public int battleCount { get { return jsonObject.GetInt("battle_count"); } }

	// 強敵区間
	public int section { get { return jsonObject.GetInt("section"); } }

	// 敵id
	public int masterEnemyId { get { return jsonObject.GetInt("master_enemy_id"); } }

	// ボスのtroopID
	public int bossTroopId { get { return jsonObject.GetInt("boss_troop_id"); } }

	// BGM
	public int bgm { get { return jsonObject.GetInt("bgm"); } }

	// ボスのBGM
	public int bossBgm { get { return jsonObject.GetInt("boss_bgm"); } }

	// 背景テクスチャ名
	public string battle_bg { get { return "bg_" + jsonObject.GetInt("bg"); } }
}
