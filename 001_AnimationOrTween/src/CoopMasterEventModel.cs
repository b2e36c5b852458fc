using System;
using System.Collections;
using System.Collections.Generic;

/// 共闘イベントマスタモデル

public class CoopMasterEventModel : CommonModel
{
	
	/// <summary>
	/// Master definition of a co-op event; cached and merged like the other models.
	/// </summary>
	public CoopMasterEventModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<CoopMasterEventModel> list = new List<CoopMasterEventModel> ();

	public static CoopMasterEventModel Find (System.Predicate<CoopMasterEventModel> match)
	{
		return list.Find (match);
	}

	public static List<CoopMasterEventModel> FindAll (System.Predicate<CoopMasterEventModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// Status-0 records remove by id; others add or overwrite with one yielded frame each.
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

			CoopMasterEventModel data = new CoopMasterEventModel (jsonList [i]);

			CoopMasterEventModel now = list.Find (x => x.id == data.id);

			if (data.jsonObject.GetInt ("status") == 0) {
				list.Remove (now);
			} else {
				if (now == null) {
					list.Add (data);
				} else {
					int index = list.FindIndex (x => x.id == data.id);
					list [index] = data;
				}

				yield return null;
			}
		}
	}

	/// <summary>
	/// Full reload: drops the cache, then adds every entry unfiltered.
	/// </summary>
	public static void Set (object jsonString)
	{
		list = new List<CoopMasterEventModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);

		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopMasterEventModel (jsonList [i]));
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
	/// MVP・討伐者報酬情報
	/// </summary>
	/// <value>The mvp reward data.</value>
	public string mvpRewardData { 
		get { return jsonObject.GetString ("mvp_reward_data"); }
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
	
	/// <summary>
	/// プロパティ
	/// ヘルプ戦実行に必要なＣＰ
	/// </summary>
	/// <value>The cp.</value>
	public int cp {
		get { return jsonObject.GetInt ("cp"); }
	}
	
	/// <summary>
	/// プロパティ
	/// ヘルプ戦へ途中参加する為に必要なＣＰ
	/// </summary>
	/// <value>The retry cp.</value>
	public int retryCp {
		get { return jsonObject.GetInt ("retry_cp"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 背景番号
	/// </summary>
	/// <value>The bg.</value>
	public int bg {
		get {
			return jsonObject.GetInt ("bg");
		}
	}
	
	/// <summary>
	/// プロパティ
	/// 背景のアトラス
	/// </summary>
	/// <value>The bg atlas.</value>
	public UIAtlas bgAtlas {
		get { 
			// The atlas name is built from the background number, e.g. bg 3 gives "bg_3".
			string name = "bg_" + bg;
			return GameCore.instance.CreateUIAtlas (name, false);
		}
	}

	/// <summary>
	/// プロパティ
	/// BGM番号
	/// </summary>
	/// <value>The bgm.</value>
	public int bgm {
		get { return jsonObject.GetInt ("bgm"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 挑戦条件種別
	/// </summary>
	/// <value>The type of the condition.</value>
	public int conditionType {
		get { return jsonObject.GetInt ("condition_type"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 挑戦条件ID
	/// </summary>
	/// <value>The condition identifier.</value>
	public int conditionId {
		get { return jsonObject.GetInt ("condition_id"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 表示条件種別
	/// </summary>
	/// <value>The type of the show condition.</value>
	public int conditionShowType {
		get { return jsonObject.GetInt ("condition_show_type"); }
	}

	/// <summary>
	/// プロパティ
	/// ユーザーが挑戦条件を満たしたかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is challenge; otherwise, <c>false</c>.</value>
	public bool isChallenge {
		get {
			// The trailing 0 is passed through unchanged to CheckCondition.
			return UserModel.CheckCondition (conditionType, conditionId, 0);
		}
	}

	public List<GameRewardModel> mvpRewardList {
		get {
			return GameRewardModel.TraceRewardData2RewardList (mvpRewardData);
		}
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
			// Matches on this event's id and the logged-in user; returns the first such history or
			// null.
			return CoopGameHistoryModel.Find (x => x.coopMasterEventId == id && x.userId == UserModel.myUser.userId);
		}
	}

	public string rewardDetailText {
		get { 
			string ret = rewardDetail;
			
			// Fallback text is built only when reward_detail is exactly empty. Unlike the level
			// model, this version has no MVP heading.
			if (ret == string.Empty) {
				ret += "＜挑戦者報酬＞\n\n";
				ret += GameRewardModel.TraceRewardList2RewardText (hostRewardList); 
				ret += "\n\n";
				ret += "＜ダメージ報酬＞\n\n";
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

			List<CoopGameHistoryModel> list = CoopGameHistoryModel.FindAll (x => x.userId == UserModel.myUser.userId);

			foreach (var item in list) {

				// Same rule as the level model: still before the deadline, or cleared with an
				// unexpired claim date. The last match wins.
				if (XDate.GetRemainedTime (item.endDate) > 0 || ( item.entryStatus == 2 && XDate.GetRemainedTime (item.validDate) > 0)) {
					ret = item;
				}
			}
			
			return ret;
		}
	}

	/// <summary>
	/// 兵団を構成するＩＤの配列
	/// </summary>
	/// <returns>The enemy identifier list.</returns>
	public string[] troopsEnemyIdList ()
	{
		// Troops are underscore-joined ids, e.g. "12_7_30" gives three ids. An empty troops string
		// yields one empty id.
		string[] ret = troops.Split ('_');
		return ret;
	}

	/// <summary>
	/// 兵団の構成員リスト
	/// </summary>
	/// <returns>The enemy list.</returns>
	public List<MasterEnemyModel> troopsEnemyList ()
	{
		List <MasterEnemyModel> ret = new List<MasterEnemyModel> ();

		string[] idList = troopsEnemyIdList ();

		foreach (string id in idList) {
			// Ids are compared as text, so "07" would not match enemy 7. Missing enemies are added
			// as null, which keeps list positions aligned with the id string.
			MasterEnemyModel enemy = MasterEnemyModel.Find (x => x.id.ToString () == id);

			ret.Add (enemy);
		}

		return ret;

	}

	/// <summary>
	/// 兵団の先頭配置の構成員
	/// </summary>
	/// <returns>The enemy.</returns>
	public MasterEnemyModel troopsEnemy ()
	{
		List <MasterEnemyModel> enemyList = troopsEnemyList ();

		// The first element can still be null when the leading id has no matching enemy.
		if (CustomList.IsEmpty (enemyList)) {
			return null;
		}
		
		return enemyList [0];
	}
}
