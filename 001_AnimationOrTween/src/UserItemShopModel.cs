using System;
using System.Collections;
using System.Collections.Generic;
 
//======================================================================
// UserItemShopModel
//======================================================================
/// <summary>
/// UserItemShopモデル
/// </summary>
public class UserItemShopModel : CommonModel
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserItemShopModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<UserItemShopModel> list = new List<UserItemShopModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserItemShopModel Find (Predicate<UserItemShopModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserItemShopModel> FindAll (Predicate<UserItemShopModel> match)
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
			if (json [i] == null) {
				continue;
			}
			UserItemShopModel data = new UserItemShopModel (json [i]);
			UserItemShopModel now = UserItemShopModel.list.Find (x => x.id == data.id);
			// Status 0 removes the purchase record, so its count reads as if it had never been
			// bought.
			if (data.jsonObject.GetInt ("status") == 0) {
				UserItemShopModel.list.Remove (now);
				continue;
			}
			if (now == null) {
				UserItemShopModel.list.Add (data);
			} else {
				int index = UserItemShopModel.list.FindIndex (x => x.id == data.id);
				UserItemShopModel.list [index] = data;
			}
			yield return null;
		}
	}

	/// <summary>
	/// アイテムショップマスターid
	/// </summary>
	/// <value>The item shop identifier.</value>
	public int masterItemShopId {
		get { 
			return jsonObject.GetInt ("master_item_shop_id");
		}
	}

	/// <summary>
	/// アイテムショップマスターモデル
	/// </summary>
	/// <value>The master item shop.</value>
	MasterItemShopModel masterItemShop{ 
		get { 
			return MasterItemShopModel.Find (x => x.id == masterItemShopId);
		}
	}

	/// <summary>
	/// 現在の値を返す
	/// リセット情報があるならそれを含み
	/// </summary>
	/// <value>The now count.</value>
	public int count {
		get { 
			// Once the reset period has rolled over, the stored count is ignored and reads as 0
			// until the server sends a new row.
			if (isReset) {
				return 0;
			} else {
				return jsonObject.GetInt ("count");
			}
		}
	}

	/// <summary>
	/// リセットしてあるかどうかを判定
	/// </summary>
	/// <value><c>true</c> if this instance is reset; otherwise, <c>false</c>.</value>
	public bool isReset {
		get { 
			// 取得時刻を判定基準にし、取得時間から１日以上経過した場合に制限回数がリセットされます。
			DateTime lastdate = this.lastdate;
			DateTime nowdate = XDate.NowDate;
			MasterItemShopModel masterItemShop = this.masterItemShop;

			// 無限売り切れであれば、リセット設定（Y/M/D）に存在しない
			if (masterItemShop.isInfinite) {
				return false;
			}

			// Periods are compared by calendar fields, not elapsed time: a daily buy at 23:59
			// resets at 00:00 the same night.
			if (masterItemShop.isSellTypeYear) {
				if (lastdate.Year != nowdate.Year) {
					return true;
				}
			} else if (masterItemShop.isSellTypeMonthly) {
				if (lastdate.Year != nowdate.Year || lastdate.Month != nowdate.Month) {
					return true;
				}
			} else if (masterItemShop.isSellTypeDaily) {
				if (lastdate.Day != nowdate.Day || lastdate.Month != nowdate.Month || lastdate.Year != nowdate.Year) {
					return true;
				}
			}
			// A sell type that is none of year, month or day never resets.
			return false;
		}
	}

	/// <summary>
	/// 使用日
	/// </summary>
	/// <value>The lastdate.</value>
	public DateTime lastdate {
		get { 
			return DateTime.Parse (jsonObject.GetString ("lastdate"));
		}
	}

	/// <summary>
	/// たたみ込み
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public static void Set (object jsonString)
	{
		list = new List<UserItemShopModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserItemShopModel (jsonObj));
		}
	}
}
