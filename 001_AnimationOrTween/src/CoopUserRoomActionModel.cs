using System;
using System.Collections;
using System.Collections.Generic;

/// 共闘バトルステージメッセージ作成情報モデル

public class CoopUserRoomActionModel : CommonModel
{
	/// <summary>
	/// These two are plain fields, not read from JSON, so they stay at their defaults until set
	/// elsewhere and are lost when Replace swaps in a new instance for the same id.
	/// </summary>
	public int damage = 0;
	public string userName = string.Empty;

	public CoopUserRoomActionModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<CoopUserRoomActionModel> list = new List<CoopUserRoomActionModel> ();

	public static CoopUserRoomActionModel Find (System.Predicate<CoopUserRoomActionModel> match)
	{
		return list.Find (match);
	}

	public static List<CoopUserRoomActionModel> FindAll (System.Predicate<CoopUserRoomActionModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// Status-0 records remove the matching id; other records are added or overwritten, with one
	/// frame yielded per kept record.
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

			CoopUserRoomActionModel data = new CoopUserRoomActionModel (jsonList [i]);

			CoopUserRoomActionModel now = list.Find (x => x.id == data.id);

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
	/// Discards all cached actions and reloads the list unfiltered.
	/// </summary>
	public static void Set (object jsonString)
	{
		list = new List<CoopUserRoomActionModel> ();
		
		JsonObject jsonObject = new JsonObject (jsonString);

		if (jsonObject == null) {
			return;
		} 
		
		List<object> jsonList = jsonObject.GetList ();
		
		for (int i = 0; i < jsonList.Count; i++) {
			list.Add (new CoopUserRoomActionModel (jsonList [i]));
		}
	}

	/// <summary>
	/// プロパティ
	/// ネットゲーム共闘バトルステージルームID
	/// </summary>
	/// <value>The room identifier.</value>
	public int roomId {
		get { return jsonObject.GetInt ("room_id"); }
	}

	public enum ActionType {
		UNSYNC = 0,
	}

	/// <summary>
	/// プロパティ
	/// アクション種別
	/// メッセージ=1
	/// ダメージ=2
	/// </summary>
	/// <value>The type of the action.</value>
	public int actionType {
		// 1 is a message and 2 is damage; other values are read as they come.
		get { return jsonObject.GetInt ("action_type"); }
	}
	
	/// <summary>
	/// プロパティ
	/// サブタイプ
	/// </summary>
	/// <value>The value1.</value>
	public int value1 {
		// The doc labels below are shifted by one from the key numbers: value_2 is described as
		// custom parameter 1, and so on through value_6.
		get { return jsonObject.GetInt ("value_1"); }
	}
	
	/// <summary>
	/// プロパティ
	/// カスタムパラメータ1
	/// </summary>
	/// <value>The value2.</value>
	public int value2 {
		get { return jsonObject.GetInt ("value_2"); }
	}
	
	/// <summary>
	/// プロパティ
	/// カスタムパラメータ2
	/// </summary>
	/// <value>The value3.</value>
	public int value3 {
		get { return jsonObject.GetInt ("value_3"); }
	}
	
	/// <summary>
	/// プロパティ
	/// カスタムパラメータ3
	/// </summary>
	/// <value>The value4.</value>
	public int value4 {
		get { return jsonObject.GetInt ("value_4"); }
	}
	
	/// <summary>
	/// プロパティ
	/// カスタムパラメータ4
	/// </summary>
	/// <value>The value5.</value>
	public int value5 {
		get { return jsonObject.GetInt ("value_5"); }
	}
	
	/// <summary>
	/// プロパティ
	/// カスタムパラメータ5
	/// </summary>
	/// <value>The value6.</value>
	public int value6 {
		get { return jsonObject.GetInt ("value_6"); }
	}
	
	/// <summary>
	/// プロパティ
	/// メッセージ本文
	/// </summary>
	/// <value>メッセージ本文</value>
	public string message {
		get { return jsonObject.GetString ("message"); }
	}
	
	/// <summary>
	/// プロパティ
	/// 作成日時
	/// </summary>
	/// <value>戻り値は作成日時</value>
	public string create {
		get { return jsonObject.GetString ("create"); }
	}
}
