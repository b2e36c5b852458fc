using System;
using System.Collections.Generic;

//======================================================================
// UserFlagModel
//======================================================================
/// <summary>
/// UserFlagモデル
/// </summary>
public class UserFlagModel : CommonModel
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserFlagModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	/// <summary>
	/// Shared by every instance; Set swaps in a new list, so any list a caller got earlier from
	/// FindAll keeps the old entries.
	/// </summary>
	static List<UserFlagModel> list = new List<UserFlagModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserFlagModel Find (Predicate<UserFlagModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserFlagModel> FindAll (Predicate<UserFlagModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public static void Set (object jsonString)
	{
		// The list is cleared before parsing, so a null result below leaves the model empty rather
		// than holding stale flags.
		list = new List<UserFlagModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		// A constructor never returns null in C#, so this check never fires; an empty payload has
		// to be handled inside GetList.
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserFlagModel (jsonObj));
		}
	}

	/// <summary>
	/// ストアレビュー報酬受け取り済みかの判定
	/// </summary>
	/// <returns><c>true</c>, if store review reward was got, <c>false</c> otherwise.</returns>
	public static bool IsGetStoreReviewReward ()
	{
		// Flag key 1 counts as received once its value is 1 or more; a missing entry and a value
		// of 0 both read as not received.
		UserFlagModel match = UserFlagModel.Find (x => x.key == 1 && x.value >= 1);
		if (match == null) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 値
	/// </summary>
	/// <value>The value.</value>
	public int value {
		get {
			return jsonObject.GetInt ("value");
		}
	}

	/// <summary>
	/// キー
	/// </summary>
	/// <value>The key.</value>
	public int key {
		get {
			return jsonObject.GetInt ("key");
		}
	}
}
