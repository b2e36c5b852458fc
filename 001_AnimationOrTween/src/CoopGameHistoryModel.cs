using System.Collections;
using System.Collections.Generic;

/// ヘルプ戦戦闘履歴モデル

public class CoopGameHistoryModel : CommonModel {
	
	/// <summary>
	/// One server record of a help battle the current or another user took part in, read from JSON
	/// on each access.
	/// </summary>
	public CoopGameHistoryModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<CoopGameHistoryModel> list = new List<CoopGameHistoryModel> ();

	public static CoopGameHistoryModel Find (System.Predicate<CoopGameHistoryModel> match)
	{
		return list.Find (match);
	}

	public static List<CoopGameHistoryModel> FindAll (System.Predicate<CoopGameHistoryModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// Same merge rule as the other models: status 0 removes the matching id, any other status adds
	/// or overwrites and then yields a frame.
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
			
			CoopGameHistoryModel data = new CoopGameHistoryModel (jsonList [i]);
			
			CoopGameHistoryModel now = list.Find (x => x.id == data.id);
			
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
	/// Clears and rebuilds the cache from the full list without skipping null or status-0 entries.
	/// </summary>
	public static void Set (object jsonString)
	{
		list = new List<CoopGameHistoryModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);
		
		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopGameHistoryModel (jsonList [i]));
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
	///  プロパティ
	/// ヘルプ戦参加ステータスを表す数値
	/// １：ヘルプ戦タイムアップ（失敗）
	/// ２：ヘルプ戦クリア、報酬受取可能
	/// ３：ヘルプ戦クリア、報酬受取済み
	/// ４：ヘルプ戦失敗、排除済み
	/// </summary>
	/// <value>The entry status.</value>
	public int entryStatus {
		get { return jsonObject.GetInt ("entry_status"); }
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
	/// ヘルプ戦画面を開いているかを表すフラグ
	/// ヘルプ戦 0：無い/1：クリア済み
	/// ミッション 0：無い/1：クリア済み    
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool isActive {
		get { return jsonObject.GetBool ("is_active"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 倒したか？合計ダメージが残HPを超えていたら、trueすでにbossHpRemainで記録済み
	/// nowHp&lt;=0であれば、isClear
	/// </summary>
	/// <value><c>true</c> if this instance is clear; otherwise, <c>false</c>.</value>
	public bool isClear {
		// Zero HP counts as cleared, matching the help model.
		get { return nowHp <= 0; }
	}
	
	/// <summary>
	/// プロパティ
	/// 倒せなかったか？
	/// クリア制限日時を超えていたら（倒せていない＆制限時間内だったら、nowHp >= 1）＋ activeがfalse
	/// </summary>
	/// <value><c>true</c> if this instance is failure; otherwise, <c>false</c>.</value>
	public bool isFailure {
		get { 
			// Unlike the help model, a battle still flagged active is never reported as failed
			// even after its deadline.
			return XDate.GetUnixTime (endDate) < XDate.GetUnixTime (XDate.NowDate) && nowHp > 0 && !isActive;
		}
	}

	
	/// <summary>
	/// プロパティ
	/// 討伐時間（秒）
	///  変数名：kill_time/返り値：整数値（Integer）
	/// </summary>
	/// <value>The kill time.</value>
	public int killTime {
		get { 
			// Seconds from start to the last recorded damage, e.g. a start at unix 1000 and last
			// damage at 1450 gives 450. If no damage has been recorded yet, the result depends on
			// how XDate parses an empty date.
			return XDate.GetUnixTime (lastDamageDate) - XDate.GetUnixTime (startDate);
		}
	}

	/// <summary>
	/// プロパティ
	/// 報酬結果モード
	/// </summary>
	/// <value>The result mode.</value>
	public int resultMode {
		// 1 when cleared, 2 when the deadline passed with HP left, otherwise 3 (still running).
		// Checked in that order, so a cleared battle is always 1 regardless of the deadline.
		get {
			if (nowHp <= 0) {
				return 1;
			}
			
			if (XDate.GetUnixTime (endDate) < XDate.GetUnixTime (XDate.NowDate) && nowHp > 0) {
				return 2;
			}
			
			return 3;
		}
	}

	/// <summary>
	/// プロパティ
	/// 共闘イベントマスタ
	/// </summary>
	/// <returns>The coop.</returns>
	public CoopMasterEventModel coop {
		get { 
			return CoopMasterEventModel.Find (x => x.id == coopMasterEventId);
		}
	}
}
