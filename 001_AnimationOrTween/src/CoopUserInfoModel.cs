using System;
using System.Collections;
using System.Collections.Generic;

/// 共闘ユーザー情報モデル

/// <summary>
/// 共闘ユーザー情報モデル
/// 
/// プロパティ
/// ユーザＩＤ
/// ユーザ名
/// ユーザーモード	
/// 最終アクセス日時
/// ダメージ値
/// ダメージランキング順位
/// ダメージ退治数
/// ダメージ最終タイム
/// ダメージ最終日時	
/// </summary>
public class CoopUserInfoModel : CommonModel
{
	
	/// <summary>
	/// Stats of one user taking part in a co-op battle, read from server JSON on each access.
	/// </summary>
	public CoopUserInfoModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<CoopUserInfoModel> list = new List<CoopUserInfoModel> ();

	public static CoopUserInfoModel Find (System.Predicate<CoopUserInfoModel> match)
	{
		return list.Find (match);
	}

	public static List<CoopUserInfoModel> FindAll (System.Predicate<CoopUserInfoModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// Merges by id: status 0 deletes the match, others insert or replace, with one frame yielded
	/// per kept record.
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

			CoopUserInfoModel data = new CoopUserInfoModel (jsonList [i]);

			CoopUserInfoModel now = list.Find (x => x.id == data.id);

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
	/// Full reload; every list entry is kept, including null and status-0 ones.
	/// </summary>
	public static void Set (object jsonString)
	{
		list = new List<CoopUserInfoModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);

		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopUserInfoModel (jsonList [i]));
		}
	}

	/// <summary>
	/// ユーザＩＤ
	/// </summary>
	/// <value>The user identifier.</value>
	public int userId {
		get { return jsonObject.GetInt ("user_id"); }
	}
	
	/// <summary>
	/// ユーザ名
	/// </summary>
	/// <value>The name of the user.</value>
	public string userName {
		get { return jsonObject.GetString ("user_name"); }
	}
	
	/// <summary>
	/// ユーザーモード	
	/// ユーザーステータス
	/// １：ユーザーが存在する、
	/// ２：ユーザーが存在しない
	/// 
	/// </summary>
	/// <value>The user mode.</value>
	public int userMode {
		// Values: 1 means the user exists, 2 means the user does not exist.
		get { return jsonObject.GetInt ("user_mode"); }
	}
	
	/// <summary>
	/// 最終アクセス日時
	/// </summary>
	/// <value>The last access date.</value>
	public string lastAccessDate {
		get { return jsonObject.GetString ("last_access_date"); }
	}

	public int lastAccessTime {
		get {
			// The last access date converted on each read to unix seconds, for comparison or
			// sorting.
			return XDate.GetUnixTime (lastAccessDate);
		}
	}

	/// <summary>
	/// ダメージ値 
	/// </summary>
	/// <value>The damage value.</value>
	public int damageValue {
		get { return jsonObject.GetInt ("damage_value"); }
	}
	
	/// <summary>
	/// ダメージランキング順位
	/// </summary>
	/// <value>The damage rank.</value>
	public int damageRank {
		get { return jsonObject.GetInt ("damage_rank"); }
	}
	
	/// <summary>
	/// ダメージ退治数
	/// </summary>
	/// <value>The damage count.</value>
	public int damageCount {
		get { return jsonObject.GetInt ("damage_count"); }
	}
	
	/// <summary>
	/// ダメージ最終タイム
	/// </summary>
	/// <value>The damage last time.</value>
	public int damageLastTime {
		get { return jsonObject.GetInt ("damage_last_time"); }
	}
	
	/// <summary>
	/// ダメージ最終日時	
	/// </summary>
	/// <value>The damage last date.</value>
	public string damageLastDate {
		get { return jsonObject.GetString ("damage_last_date"); }
	}
}
