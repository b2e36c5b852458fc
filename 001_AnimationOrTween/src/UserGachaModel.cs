using System;
using System.Collections;
using System.Collections.Generic;

//======================================================================
// UserGachaModel
//======================================================================
/// <summary>
/// UserGachaモデル
/// </summary>
public class UserGachaModel : CommonModel
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserGachaModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<UserGachaModel> list = new List<UserGachaModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserGachaModel Find (Predicate<UserGachaModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserGachaModel> FindAll (Predicate<UserGachaModel> match)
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
		// A null payload leaves the list untouched, unlike Set, which always clears it.
		if (jsonString == null) {
			yield break;
		}
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			yield break;
		}
		List<object> json = jsonObject.GetList ();
		// Yields once per applied row so a long update can run over several frames; skipped and
		// removed rows do not yield.
		for (int i = 0; i < json.Count; i++) {
			if (json [i] == null) {
				continue;
			}
			UserGachaModel data = new UserGachaModel (json [i]);
			UserGachaModel now = UserGachaModel.list.Find (x => x.id == data.id);
			// Status 0 marks a deleted row; List.Remove with null (row not held) returns false and
			// changes nothing.
			if (data.jsonObject.GetInt ("status") == 0) {
				UserGachaModel.list.Remove (now);
				continue;
			}
			if (now == null) {
				UserGachaModel.list.Add (data);
			} else {
				// Replaces the entry in place, so the list order stays the same as before the
				// update.
				int index = UserGachaModel.list.FindIndex (x => x.id == data.id);
				UserGachaModel.list [index] = data;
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
		list = new List<UserGachaModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserGachaModel (jsonObj));
		}
	}

	/// <summary>
	/// ガチャ回数
	/// </summary>
	/// <value>The count.</value>
	public int count {
		get { 
			DateTime drawDate = this.drawDate;
			// The stored count only holds for the day of the last draw; on any other calendar day
			// it reads as 0, so the daily count starts over without a server update.
			if (drawDate.Month == XDate.NowDate.Month && drawDate.Day == XDate.NowDate.Day && drawDate.Year == XDate.NowDate.Year) {
				return jsonObject.GetInt ("count");
			}
			return 0;
		}
	}

	/// <summary>
	/// ガチャｉｄ
	/// </summary>
	/// <value>The info gacha identifier.</value>
	public int infoGachaId {
		get { 
			return jsonObject.GetInt ("info_gacha_id");
		}
	}

	/// <summary>
	/// ドロー日
	/// </summary>
	/// <value>The draw date.</value>
	public DateTime drawDate {
		get { 
			return DateTime.Parse (jsonObject.GetString ("draw_date"));
		}
	}
}
