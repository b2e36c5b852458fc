using System.Collections;
using System.Collections.Generic;

/// ヘルプ戦のモデル

public class CoopGameHelpModel : CommonModel
{

	/// <summary>
	/// Each instance wraps one server JSON record; every property below reads from it on each
	/// access, so values change only when the record is swapped out by Replace or Set.
	/// </summary>
	public CoopGameHelpModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	/// <summary>
	/// Shared cache of help battles for the whole process; Set discards it wholesale, Replace
	/// patches it entry by entry.
	/// </summary>
	static List<CoopGameHelpModel> list = new List<CoopGameHelpModel> ();

	public static CoopGameHelpModel Find (System.Predicate<CoopGameHelpModel> match)
	{
		return list.Find (match);
	}

	public static List<CoopGameHelpModel> FindAll (System.Predicate<CoopGameHelpModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// Coroutine that merges an update into the cache: a record with status 0 removes the matching
	/// id, any other status adds or overwrites it. A status-0 record for an id not in the cache is
	/// a no-op.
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

			CoopGameHelpModel data = new CoopGameHelpModel (jsonList [i]);

			// Looked up before the status check so the same result serves both the remove path and
			// the add-or-overwrite path.
			CoopGameHelpModel now = list.Find (x => x.id == data.id);

			if (data.jsonObject.GetInt ("status") == 0) {
				list.Remove (now);
			} else {
				if (now == null) {
					list.Add (data);
				} else {
					int index = list.FindIndex (x => x.id == data.id);
					list [index] = data;
				}

				// Yields once per kept record so a large update is spread over frames; removals do
				// not yield.
				yield return null;
			}
		}
	}

	/// <summary>
	/// Replaces the whole cache. Unlike Replace, null entries and status-0 records are added as
	/// they are.
	/// </summary>
	public static void Set (object jsonString)
	{
		// The list is reset before parsing, so the cache is empty rather than stale if the payload
		// yields nothing.
		list = new List<CoopGameHelpModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);

		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopGameHelpModel (jsonList [i]));
		}
	}


	/// <summary>
	/// プロパティ
	/// ネットゲーム共闘ゲームヘルプ戦ヘルパーが持つHP
	/// </summary>
	/// <value>The now hp.</value>
	public int nowHp {
		get { return jsonObject.GetInt ("now_hp"); }
	}

	/// <summary>
	/// プロパティ
	/// ネットゲーム共闘ゲームヘルプ戦ヘルパーが持つ最大HP
	/// </summary>
	/// <value>The max hp.</value>
	public int maxHp {
		get { return jsonObject.GetInt ("max_hp"); }
	}

	/// <summary>
	/// プロパティ
	/// ネットゲーム共闘イベントマスタ情報ID
	/// </summary>
	/// <value>The coop master event identifier.</value>
	public int coopMasterEventId {
		get { return jsonObject.GetInt ("coop_master_event_id"); }
	}

	/// <summary>
	/// プロパティ
	/// 募集人数ヘルプ戦ヘルパが募集している人数
	/// </summary>
	/// <value>The entry count.</value>
	public int entryCount {
		get { return jsonObject.GetInt ("entry_count"); }
	}

	/// <summary>
	/// プロパティ
	/// 募集済み人数ヘルプ戦ヘルパに参加したユーザをカウントした数
	/// </summary>
	/// <value>The now entry count.</value>
	public int nowEntryCount {
		get { return jsonObject.GetInt ("now_entry_count"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 開始日時ヘルプ戦を開始した日時
	/// </summary>
	/// <value>The start date.</value>
	public string startDate {
		get { return jsonObject.GetString ("start_date"); }
	}

	/// <summary>
	/// プロパティ
	/// クリア制限日時ヘルプ戦をクリアする為の制限日時
	/// </summary>
	/// <value>The end date.</value>
	public string endDate {
		get { return jsonObject.GetString ("end_date"); }
	}

	/// <summary>
	/// プロパティ
	/// 報酬受取制限日時ヘルプ戦報酬を受け取る為の制限日時
	/// </summary>
	/// <value>The valid date.</value>
	public string validDate {
		get { return jsonObject.GetString ("valid_date"); }
	}

	/// <summary>
	/// プロパティ
	/// チーム名ヘルプ戦で編成されているチームの名前
	/// </summary>
	/// <value>The name of the help team.</value>
	public string helpTeamName {
		get { return jsonObject.GetString ("help_team_name"); }
	}

	/// <summary>
	/// プロパティ
	/// 総ダメージの最大値を記録したユーザー名ヘルプ戦に参加したプレイヤーが記録した総ダメージの内の最大値を持つユーザ名
	/// </summary>
	/// <value>The name of the max total damage user.</value>
	public string maxTotalDamageUserName {
		get { return jsonObject.GetString ("max_total_damage_user_name"); }
	}


	/// <summary>
	/// プロパティ
	/// ヘルプ戦モードヘルプ戦なら１、ミッションなら２、をセット（定数）
	/// </summary>
	/// <value>The help mode.</value>
	public int helpMode {
		get { return jsonObject.GetInt ("help_mode"); }
	}

	/// <summary>
	/// プロパティ
	/// roomKey
	/// </summary>
	/// <value>The room key.</value>
	public string roomKey {
		get { return jsonObject.GetString ("room_key"); }
	}

	/// <summary>
	/// プロパティ
	/// 最終ダメージ日時ヘルプ戦に参加したプレイヤーが記録した総ダメージの内の最大値を持つユーザによって、最後に記録されたダメージの記録日時
	/// </summary>
	/// <value>The last damage date.</value>
	public string lastDamageDate {
		get { return jsonObject.GetString ("last_damage_date"); }
	}

	/// <summary>
	/// プロパティ
	/// 倒したか？合計ダメージが残HPを超えていたら、trueすでにbossHpRemainで記録済み
	/// nowHp&lt;=0であれば、isClear
	/// </summary>
	/// <value><c>true</c> if this instance is clear; otherwise, <c>false</c>.</value>
	public bool isClear {
		// A helper at exactly 0 HP already counts as cleared.
		get { return nowHp <= 0; }
	}
	
	/// <summary>
	/// プロパティ
	/// 倒せなかったか？
	/// クリア制限時間を超えていたら（倒せていない＆制限時間内だったら、nowHp >= 1）
	/// </summary>
	/// <value><c>true</c> if this instance is failure; otherwise, <c>false</c>.</value>
	public bool isFailure {
		// Failure needs both the clear deadline to have passed and HP left; a battle past its
		// deadline at 0 HP reports isClear, not isFailure, so the two are never both true.
		get { return XDate.GetUnixTime (endDate) < XDate.GetUnixTime (XDate.NowDate) && nowHp > 0; }
	}

	/// <summary>
	/// プロパティ
	/// 共闘イベントマスタ
	/// </summary>
	/// <returns>The coop.</returns>
	public CoopMasterEventModel coop {
		get { 
			// Looked up on each access; null when the master event is not in its cache.
			return CoopMasterEventModel.Find (x => x.id == coopMasterEventId);
		}
	}

	/// <summary>
	/// プロパティ
	/// ヘルプ戦ユーザがフレンド登録済みかどうか
	/// </summary>
	/// <value>The is friend.</value>
	public bool isFriend {
		get {
			// True only when the friend cache holds an entry for this record's userId.
			UserFriendModel data = UserFriendModel.Find (x => x.userId == userId);
			return data != null;
		}
	}
}
