using System;
using System.Collections;
using System.Collections.Generic;

//======================================================================
// UserJobModel
//======================================================================
/// <summary>
/// UserJobモデル
/// </summary>
public class UserJobModel : CommonModel
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserJobModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<UserJobModel> list = new List<UserJobModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserJobModel Find (Predicate<UserJobModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserJobModel> FindAll (Predicate<UserJobModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// API取得のアイテムで必要なものだけ積み直す
	/// </summary>
	/// <returns>The replace.</returns>
	/// <param name="jsonString">Json string.</param>
	public static IEnumerator Replace (object jsonString)
	{
		if (jsonString == null) {
			yield break;
		}
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			yield break;
		}
		List<object> json = jsonObject.GetList ();
		for (int i = 0; i < json.Count; i++) {
			// Unlike the other Replace methods, this one has no null or status check, so every row
			// is added or overwritten and none are removed.
			UserJobModel data = new UserJobModel (json [i]);
			UserJobModel now = UserJobModel.list.Find (x => x.id == data.id);
			if (now == null) {
				UserJobModel.list.Add (data);
			} else {
				int index = UserJobModel.list.FindIndex (x => x.id == data.id);
				UserJobModel.list [index] = data;
			}
			yield return null;
		}
	}

	/// <summary>
	/// セット
	/// </summary>
	/// <returns>The set.</returns>
	/// <param name="jsonString">Json string.</param>
	public static void Set (object jsonString)
	{
		list = new List<UserJobModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserJobModel (jsonObj));
		}
	}

	/// <summary>
	/// レベル
	/// </summary>
	/// <value>The level.</value>
	public int level {
		get { 
			return jsonObject.GetInt ("level");
		}
	}

	/// <summary>
	/// 経験値
	/// </summary>
	/// <value>The exp.</value>
	public int exp {
		get { 
			return jsonObject.GetInt ("exp");
		}
	}

	/// <summary>
	/// 最大レベルか判定
	/// </summary>
	/// <value><c>true</c> if is max lv; otherwise, <c>false</c>.</value>
	public bool isMaxLv {
		get { 
			// Reads the master job on each call; this comparison is also true for a level above
			// the maximum.
			return this.masterJob.maxLevel <= this.level;
		}
	}

	/// <summary>
	/// 最大レベル
	/// </summary>
	/// <value>The max lv.</value>
	public int maxLv {
		get { 
			return this.masterJob.maxLevel;
		}
	}

	/// <summary>
	/// 最大レベルならば0
	/// </summary>
	/// <value>The next exp.</value>
	public int nextExp {
		get {
			int nextLv = this.level + 1;
			// Needed exp is looked up by next level and rarity; e.g. needExp 500 with exp 320
			// gives 180. No row for that level (the max level) gives 0.
			MasterLevelJobModel mlj = MasterLevelJobModel.Find (x => x.level == nextLv && x.rare == this.masterJob.rare);
			return mlj != null ? mlj.needExp - this.exp : 0;
		}
	}
}
