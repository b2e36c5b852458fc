using System;
using System.Collections.Generic;
using MiniJSON;

//======================================================================
// UserFriendModel
//======================================================================
/// <summary>
/// UserFriendモデル
/// </summary>
public class UserFriendModel : CommonModel
{
	/// <summary>
	/// Built once from the "unit" object on first access and then reused for the life of this
	/// instance.
	/// </summary>
	UserUnitTempModel _userUnitTemp;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserFriendModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<UserFriendModel> list = new List<UserFriendModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserFriendModel Find (Predicate<UserFriendModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserFriendModel> FindAll (Predicate<UserFriendModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// 情報リストを返す
	/// </summary>
	/// <returns>The list.</returns>
	public static List<UserFriendModel> GetList ()
	{
		return FindAll (x => true);
	}

	/// <summary>
	/// フレンドが存在するかの判定
	/// </summary>
	/// <returns><c>true</c> exists, <c>false</c> otherwise.</returns>
	/// <param name="userId">User identifier.</param>
	public static bool CheckFriend (int userId)
	{
		// True whenever an entry with this user id is present, whatever its friend status.
		return !(UserFriendModel.GetFriend (userId) == null);
	}

	/// <summary>
	/// フレンドを返す
	/// </summary>
	/// <returns>The friend.</returns>
	/// <param name="userId">User identifier.</param>
	public static UserFriendModel GetFriend (int userId)
	{
		UserFriendModel match = UserFriendModel.Find (x => x.friendUserId == userId);
		return match;
	}

	/// <summary>
	/// フレンドを表す進捗ステータスか判定を返す
	/// </summary>
	/// <returns> true/false </returns>
	/// <param name="userId">User identifier.</param>
	public static bool CheckFriendFavorite (int userId)
	{
		// A user missing from the list counts as not favourite, the same as a status other than 2.
		UserFriendModel match = UserFriendModel.Find (x => x.friendUserId == userId);
		if (match != null) {
			return match.IsFriendFavorite;
		}
		return false;
	}

	public static void Set (object jsonString)
	{
		list = new List<UserFriendModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserFriendModel (jsonObj));
		}
	}

	/// <summary>
	/// ユニット情報
	/// </summary>
	/// <value>The user unit temp.</value>
	public UserUnitTempModel userUnitTemp {
		get { 
			if (_userUnitTemp == null) {
				// UserUnitTempModel wraps the parsed object as it is (as UserUnitTempModel.Set does).
				_userUnitTemp = new UserUnitTempModel (jsonObject.GetObject ("unit"));
			}
			return _userUnitTemp;
		}
	}

	public int friendUserId {
		get { 
			return jsonObject.GetInt ("friend_user_id");
		}
	}

	/// <summary>
	/// フレンドの進捗ステータスの取得
	/// </summary>
	/// <value>The state.</value>
	public int friendStatus {
		get {
			return jsonObject.GetInt ("friend_status");
		}
	}

	public override string name {
		get {
			// Appending an empty string turns a null name into "" in C#, so callers never get null
			// here.
			return jsonObject.GetString ("name") + string.Empty;
		}
	}

	/// <summary>
	/// ランク
	/// </summary>
	/// <value>The rank.</value>
	public int rank {
		get {
			return jsonObject.GetInt ("rank");
		}
	}

	DateTime date {
		get {
			// DateTime.Parse throws a FormatException when the field is missing or badly formed,
			// so read this only for rows that carry a date.
			return DateTime.Parse (jsonObject.GetString ("date"));
		}
	}

	/// <summary>
	/// フレンドの進捗ステータスを表すものかの判定
	/// </summary>
	public bool IsFriendFavorite {
		get {
			// Only status 2 counts; every other value, including 0, reads as false.
			return friendStatus == 2;
		}
	}

}
