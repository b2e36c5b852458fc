using System;
using System.Collections;
using System.Collections.Generic;

/// ユーザー共闘イベントモデル

/// <summary>
/// ユーザー共闘イベントモデル
/// 
/// プロパティ
/// ネットゲーム共闘ユーザーイベントID
/// 
/// </summary>
public class CoopUserEventModel : CommonModel
{
	
	/// <summary>
	/// Per-user progress on one co-op event; cached like the other models but with no properties
	/// beyond the clear flags.
	/// </summary>
	public CoopUserEventModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}
	
	static List<CoopUserEventModel> list = new List<CoopUserEventModel> ();
	
	public static CoopUserEventModel Find (System.Predicate<CoopUserEventModel> match)
	{
		return list.Find (match);
	}
	
	public static List<CoopUserEventModel> FindAll (System.Predicate<CoopUserEventModel> match)
	{
		return list.FindAll (match);
	}
	
	/// <summary>
	/// Status 0 removes the record with the matching id; other records are added or overwritten,
	/// yielding one frame each.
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
			
			CoopUserEventModel data = new CoopUserEventModel (jsonList [i]);
			
			CoopUserEventModel now = list.Find (x => x.id == data.id);
			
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
	/// 指定された共闘が倒されたかどうかを判別する
	/// </summary>
	/// <returns><c>true</c>, if clear was checked, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public static bool CheckClear (int id)
	{
		// Only the first record for the event is checked; with no record this returns false.
		CoopUserEventModel data = Find (x => x.coopMasterEventId == id);
		return data != null && data.isClear;
	}
	
	/// <summary>
	/// 指定された共闘でMVPを取られたかどうかを判別する
	/// </summary>
	/// <returns><c>true</c>, if clear was checked, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	public static bool CheckMvpClear (int id)
	{
		// False when no record exists for the event or the MVP flag is below 1.
		CoopUserEventModel data = Find (x => x.coopMasterEventId == id);
		return data != null && data.isMvpClear;
	}
	
	/// <summary>
	/// Rebuilds the cache from the full list with no null or status filtering.
	/// </summary>
	public static void Set (object jsonString)
	{
		list = new List<CoopUserEventModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);
		
		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopUserEventModel (jsonList [i]));
		}
	}

	/// <summary>
	/// プロパティ
	/// 共闘マスタを表すＩＤ
	/// </summary>
	/// <value>The coop master event identifier.</value>
	public int coopMasterEventId {
		get { return jsonObject.GetInt ("coop_master_event_id"); }
	}
	
	/// <summary>
	/// プロパティ
	/// クリアしているかどうかを表すフラグ
	/// </summary>
	/// <value><c>true</c> if this instance is clear; otherwise, <c>false</c>.</value>
	public bool isClear {
		// Any value of 1 or more counts as cleared; 0, or a missing value if GetInt yields 0, does
		// not.
		get { return jsonObject.GetInt ("clear") >= 1; }
	}
	
	/// <summary>
	/// プロパティ
	/// MVPをトッテいるかどうかを表すフラグ
	/// </summary>
	/// <value><c>true</c> if this instance is mvp clear; otherwise, <c>false</c>.</value>
	public bool isMvpClear {
		// Same threshold as isClear: 1 or more means the MVP was taken.
		get { return jsonObject.GetInt ("mvp_clear") >= 1; }
	}
}
