/*
 * Keeps one static in-memory list of records built from JSON: Set rebuilds the list from a full
 * payload, and Replace merges partial updates into it by id. Find and FindAll query that same
 * list. The instance properties read fields from each record's JSON, turn reward data strings into
 * reward lists through GameRewardModel, and look up the current user's entries in
 * CoopGameHistoryModel.
 */
using System.Collections;
using System.Collections.Generic;

/// ヘルプ戦モデル

public class CoopMasterEventLevelModel : CommonModel
{
	
	public CoopMasterEventLevelModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	/// <summary>
	/// Shared by every static member; Set assigns a new list rather than clearing this one.
	/// </summary>
	static List<CoopMasterEventLevelModel> list = new List<CoopMasterEventLevelModel> ();

	public static CoopMasterEventLevelModel Find (System.Predicate<CoopMasterEventLevelModel> match)
	{
		return list.Find (match);
	}

	public static List<CoopMasterEventLevelModel> FindAll (System.Predicate<CoopMasterEventLevelModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// Merges entries by id: status 0 removes the match, anything else adds or overwrites it. It
	/// yields only after an add or overwrite, so null items and removals take no step. Example:
	/// list ids [1,2] with update [{id 2, status 0}, {id 3, status 1}] gives [1,3] after one yield.
	/// </summary>
	public static IEnumerator Replace (object jsonString)
	{

		if (jsonString == null) {
			yield break;
		}

		JsonObject jsonObject = new JsonObject (jsonString);

		if (jsonObject == null) {
			yield break;
		} 

		List<object> jsonList = jsonObject.GetList ();

		for (int i = 0; i < jsonList.Count; i++) {

			if (jsonList [i] == null) {
				continue;
			}

			CoopMasterEventLevelModel data = new CoopMasterEventLevelModel (jsonList [i]);

			CoopMasterEventLevelModel now = list.Find (x => x.id == data.id);

			if (data.jsonObject.GetInt ("status") == 0) {
				// When no entry matches, now is null and List.Remove returns false without
				// changing the list.
				list.Remove (now);
			} else {
				if (now == null) {
					list.Add (data);
				} else {
					// Find returned the item, not its position, so the index is looked up again;
					// now is non-null here, so it is found.
					int index = list.FindIndex (x => x.id == data.id);
					list [index] = data;
				}

				yield return null;
			}
		}
	}

	public static void Set (object jsonString)
	{
		// Reset before parsing, so whatever was held earlier is dropped even if the payload yields
		// no items.
		list = new List<CoopMasterEventLevelModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);

		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopMasterEventLevelModel (jsonList [i]));
		}
	}

	/// <summary>
	/// プロパティ
	/// ヘルプ戦に配備する兵団ID
	/// </summary>
	/// <value>The troops.</value>
	public string troops {
		get { return jsonObject.GetString ("troops"); }
	}
	
	/// <summary>
	/// プロパティ
	/// タイトル
	/// </summary>
	/// <value>The title.</value>
	public string title {
		get { return jsonObject.GetString ("title"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 説明文
	/// </summary>
	/// <value>The detail.</value>
	public string detail {
		get { return jsonObject.GetString ("detail"); }
	}
	
	/// <summary>
	/// プロパティ
	/// ヘルプ戦を募集する数
	/// </summary>
	/// <value>The max entries.</value>
	public int maxEntries {
		get { return jsonObject.GetInt ("max_entries"); }
	}
	
	/// <summary>
	/// プロパティ
	/// ヘルプ戦ヘルパー報酬情報
	/// </summary>
	/// <value>The host reward data.</value>
	public string hostRewardData {
		get { return jsonObject.GetString ("host_reward_data"); }
	}

	/// <summary>
	/// プロパティ
	/// ダメージ報酬情報
	/// </summary>
	/// <value>The damage reward data.</value>
	public string damageRewardData {
		get { return jsonObject.GetString ("damage_reward_data"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 報酬内容のテキスト例：月のジュエル1000個、秘密の木箱2枠
	/// </summary>
	/// <value>The reward detail.</value>
	public string rewardDetail {
		get { return jsonObject.GetString ("reward_detail"); }
	}
	
	
	/// <summary>
	/// プロパティ
	/// 制限時間値 秒ミッション終了までの制限時間
	/// </summary>
	/// <value>The time.</value>
	public int time {
		get { return jsonObject.GetInt ("time"); }
	}

	public List<GameRewardModel> hostRewardList {
		get {
			return GameRewardModel.TraceRewardData2RewardList (hostRewardData);
		}
	}

	public List<GameRewardModel> damageRewardList {
		get {
			return GameRewardModel.TraceRewardData2RewardList (damageRewardData);
		}
	}

	public CoopGameHistoryModel coopMyHistory {
		get {
			// Returns the first history whose coopMasterEventId equals this record's id and whose
			// userId is the current user's.
			return CoopGameHistoryModel.Find (x => x.coopMasterEventId == id && x.userId == UserModel.myUser.userId);
		}
	}

	public string rewardDetailText {
		get { 
			string ret = rewardDetail;
			
			// The text is built from the host and damage reward lists only when reward_detail is
			// empty; a non-empty value is returned as is.
			if (ret == string.Empty) {
				ret += "＜挑戦者報酬＞\n\n";
				ret += GameRewardModel.TraceRewardList2RewardText (hostRewardList); 
				ret += "\n\n";
				ret += "＜MVP・討伐者・ダメージ報酬＞\n\n";
				ret += GameRewardModel.TraceRewardList2RewardText (damageRewardList);
				ret += "\n\n※各報酬はクリア時ランダムで１つ入手できます";
				ret += "\n※ダメージ報酬は上位ほどレアの確率が高いです";
			}
			
			return ret;
		}
	}

	/// <summary>
	/// プロパティ
	/// 期間中の自分の共闘ゲームヘルプ戦戦闘履歴モデル
	/// </summary>
	/// <value>The active my history.</value>
	public static CoopGameHistoryModel activeMyHistory { 
		get {
			CoopGameHistoryModel ret = null;

			// This local list hides the static field. Because the loop overwrites ret on each
			// match, the last qualifying history in list order wins. The result is null when none
			// qualify.
			List<CoopGameHistoryModel> list = CoopGameHistoryModel.FindAll (x => x.userId == UserModel.myUser.userId);

			foreach (var item in list) {

				if (XDate.GetRemainedTime (item.endDate) > 0 || ( item.entryStatus == 2 && XDate.GetRemainedTime (item.validDate) > 0)) {
					ret = item;
				}
			}
			
			return ret;
		}
	}
}
