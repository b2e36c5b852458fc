/*
 * Holds quest message master rows parsed from JSON in a static list that Set replaces as a whole
 * and Find or FindAll search. GetTexts takes the first row matching both quest id and phase and
 * splits its message on commas. When no row matches, or the message is empty, it returns a new
 * empty list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterQuestMessageModel : CommonModel {

	public MasterQuestMessageModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	private static List<MasterQuestMessageModel> list = new List<MasterQuestMessageModel>();

	public static MasterQuestMessageModel Find(Predicate<MasterQuestMessageModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterQuestMessageModel> FindAll(Predicate<MasterQuestMessageModel> match)
	{
		return list.FindAll(match);
	}

	/// <summary>
	/// クエストに対応するメッセージを取得
	/// </summary>
	public static List<string> GetTexts(int masterQuestId, int phase)
	{
		MasterQuestMessageModel model = Find (x => x.masterQuestId == masterQuestId && x.phase == phase);
		// When nothing matches, a fresh empty list is returned instead of null, so callers can
		// iterate the result directly.
		return model == null ? new List<string>() : model.texts;
	}

	public static void Set(object jsonString)
	{
		list = new List<MasterQuestMessageModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterQuestMessageModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	// クエストID
	public int masterQuestId { get { return jsonObject.GetInt("master_quest_id"); } }

	// フェーズ
	public int phase { get { return jsonObject.GetInt("phase"); } }

	/// <summary>
	/// メッセージリスト
	/// </summary>
	public List<string> texts { get {
			string msg = jsonObject.GetString ("message");
			if (msg == string.Empty)
				return new List<string> ();
			// Example: "a,b,c" gives three entries, and a message without commas gives one. The
			// empty check above is needed because Split on an empty string would return a single
			// empty entry.
			return new List<string>(msg.Split(','));
		}
	}
}
