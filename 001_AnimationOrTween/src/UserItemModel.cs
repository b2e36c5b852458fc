using System;
using System.Collections;
using System.Collections.Generic;

//======================================================================
// UserItemModel
//======================================================================
/// <summary>
/// UserItemモデル
/// 売却数、売却不可に関しては、UserItemではなく、仮想的に存在するアイテム
/// 再ダウンロードするか、ログイン時にDBからのアイテムリストより算出する
/// </summary>
public class UserItemModel : CommonModel
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="jsonString">Json string.</param>
	public UserItemModel (object jsonString)
	{
		jsonObject = new JsonObject (jsonString);
	}

	static List<UserItemModel> list = new List<UserItemModel> ();

	/// <summary>
	/// IDで検索
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="match">Match.</param>
	public static UserItemModel Find (Predicate<UserItemModel> match)
	{
		return list.Find (match);
	}

	/// <summary>
	/// すべて
	/// </summary>
	/// <returns><c>true</c>, if find all was ised, <c>false</c> otherwise.</returns>
	/// <param name="match">Match.</param>
	public static List<UserItemModel> FindAll (Predicate<UserItemModel> match)
	{
		return list.FindAll (match);
	}

	/// <summary>
	/// 所持リスト
	/// </summary>
	/// <returns>The haves.</returns>
	public static List<UserItemModel> GetHaves ()
	{
		// Rows with count 0 stay in the list after updates and are filtered out here; the result
		// is sorted by master item id, ascending.
		List<UserItemModel> result = list.FindAll (x => x.count > 0);
		result.Sort ((x, y) => x.masterItemId - y.masterItemId);
		return result;
	}

	/// <summary>
	/// 売却可能リスト
	/// </summary>
	/// <returns>The sells.</returns>
	public static List<UserItemModel> GetSells ()
	{
		List<UserItemModel> haves = GetHaves ();
		// Sellable means not attached to a unit: either no unit id (below 1), or an id whose unit
		// can no longer be found.
		List<UserItemModel> result = haves.FindAll (x => x.userUnitId < 1 || x.userUnitId > 0 && x.userUnit == null);
		return result;
	}

	/// <summary>
	/// ユニットに使用可能
	/// </summary>
	/// <returns>The use unit.</returns>
	public static List<UserItemModel> GetUseUnit ()
	{
		// masterItem is null when no master row matches, and reading isUnitUse would then throw;
		// the same holds for GetByType.
		List<UserItemModel> result = list.FindAll (x => x.count > 0 && x.masterItem.isUnitUse);
		return result;
	}

	/// <summary>
	/// チケット数
	/// </summary>
	/// <returns>The ticket count.</returns>
	public static int GetTicketCount ()
	{
		// Both ends of the ticket range are inclusive and are read from master definitions once
		// per row checked.
		List<UserItemModel> result = UserItemModel.FindAll (x => x.masterItemId >= MasterDefineModel.GetValueToInt ("MASTER_ITEM_ID_TICKET_BEGIN") && x.masterItemId <= MasterDefineModel.GetValueToInt ("MASTER_ITEM_ID_TICKET_END"));
		int count = 0;
		foreach (UserItemModel ut in result) {
			count += ut.count;
		}
		return count;
	}

	/// <summary>
	/// アイテムの保持数を取得
	/// </summary>
	/// <returns>The items count.</returns>
	/// <param name="masterItemId">Master item identifier.</param>
	public static int GetItemsCount (int masterItemId)
	{
		List<UserItemModel> result = UserItemModel.FindAll (x => x.masterItemId == masterItemId);
		int count = 0;
		foreach (UserItemModel ut in result) {
			count += ut.count;
		}
		return count;
	}

	/// <summary>
	/// アイテムの合成数を取得
	/// </summary>
	/// <returns>The compose count.</returns>
	/// <param name="masterItemId">Master item identifier.</param>
	public static int GetComposeCount (int masterItemId)
	{
		List<UserItemModel> result = UserItemModel.FindAll (x => x.masterItemId == masterItemId);
		int count = 0;
		foreach (UserItemModel ut in result) {
			// Items attached to an existing unit are left out, so only free copies are counted as
			// material for combining.
			if (ut.isEquip) {
				continue;
			}
			count += ut.count;
		}
		return count;
	}

	/// <summary>
	/// 種類の該当アイテムをリスト
	/// </summary>
	/// <returns>The by type.</returns>
	/// <param name="types">Types.</param>
	public static List<UserItemModel> GetByType (params int[] types)
	{
		List<UserItemModel> result = new List<UserItemModel> ();
		// An item whose type appears twice in the arguments is added twice; no duplicates are
		// removed.
		foreach (int type in types) {
			result.AddRange (FindAll (x => x.masterItem.type == type));
		}
		return result;
	}

	/// <summary>
	/// 完全リセット
	/// </summary>
	/// <returns><c>true</c>, if reset was ised, <c>false</c> otherwise.</returns>
	public static void Reset ()
	{
		list = new List<UserItemModel> ();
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
			UserItemModel data = new UserItemModel (json [i]);
			UserItemModel now = UserItemModel.list.Find (x => x.id == data.id);
			// Status 0 removes the row; if it is not held, Remove(null) does nothing.
			if (data.jsonObject.GetInt ("status") == 0) {
				UserItemModel.list.Remove (now);
				continue;
			}
			if (now == null) {
				UserItemModel.list.Add (data);
			} else {
				int index = UserItemModel.list.FindIndex (x => x.id == data.id);
				UserItemModel.list [index] = data;
			}
			// Yields after each row that is added or replaced, so callers must run this as a
			// coroutine for it to take effect.
			yield return null;
		}
	}

	/// <summary>
	/// jsonで構成する
	/// </summary>
	/// <returns>The nearly.</returns>
	/// <param name="jsonString">Json string.</param>
	public static void Set (object jsonString)
	{
		list = new List<UserItemModel> ();
		JsonObject jsonObject = new JsonObject (jsonString);
		if (jsonObject == null) {
			return;
		}
		List<object> json = jsonObject.GetList ();
		foreach (object jsonObj in json) {
			list.Add (new UserItemModel (jsonObj));
		}
	}

	/// <summary>
	/// 装備品か
	/// </summary>
	/// <value><c>true</c> if is equip; otherwise, <c>false</c>.</value>
	public bool isEquip {
		get { 
			// An id of 0 or below means unattached; a positive id counts as equipped only if the
			// unit is still found.
			if (userUnitId < 1) {
				return false;
			}
			return !(userUnit == null);
		}
	}

	/// <summary>
	/// アイテムマスターID
	/// </summary>
	/// <value>The master item identifier.</value>
	public int masterItemId {
		get { 
			return jsonObject.GetInt ("master_item_id");
		}
	}

	/// <summary>
	/// 個数
	/// </summary>
	/// <value>The count.</value>
	public int count {
		get { 
			return jsonObject.GetInt ("count");
		}
	}

	/// <summary>
	/// 名前
	/// </summary>
	/// <value>The name.</value>
	public override string name {
		get { 
			return masterItem.name;
		}
	}

	/// <summary>
	/// アイテムマスター情報の取得
	/// </summary>
	/// <value>The master item.</value>
	public MasterItemModel masterItem {
		get { 
			return MasterItemModel.Find (x => x.id == masterItemId);
		}
	}

	/// <summary>
	/// アイテム保持数文字列
	/// </summary>
	/// <returns>The item count.</returns>
	public string ItemCountLabel ()
	{
		// Weapons and armour show an equipped label or nothing at all; other items show "×" and
		// their count, e.g. "×3".
		if (masterItem.isWeapon || masterItem.isGuard) {
			if (userUnit != null) {
				return "装備中";
			}
			return string.Empty;
		}
		return "×" + this.count + string.Empty;
	}

	/// <summary>
	/// お気に入りが付けられた強化装備品であるかの判定
	/// </summary>
	/// <returns><c>true</c>, if favorite equip was ised, <c>false</c> otherwise.</returns>
	public bool isFavoriteEquip ()
	{
		if (masterItem.isWeapon || masterItem.isGuard) {
			if (userUnit != null && userUnit.isFavoriteEquip) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 売却可能がの判定
	/// </summary>
	/// <returns><c>true</c>, if enable sell was ised, <c>false</c> otherwise.</returns>
	public bool isEnableSell ()
	{
		if (isFavoriteEquip ()) {
			return false;
		}
		// The AP recovery stone can never be sold, whatever its count.
		if (this.masterItemId == MasterDefineModel.GetItemIdApStone ()) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// 売却価格
	/// </summary>
	/// <returns>The value.</returns>
	public int totalValue ()
	{
		MasterItemModel mi = this.masterItem;
		int result = 0;
		// The price is value plus value2 from the master row, e.g. 100 + 50 = 150; with no master
		// row it is 0.
		if (mi != null) {
			result += mi.value;
			result += mi.value2;
		}
		return result;
	}

	/// <summary>
	/// 回復の所持数を取得
	/// </summary>
	/// <returns>The ap recovery count.</returns>
	public static int GetApStoneCount ()
	{
		int masterItemId = MasterDefineModel.GetItemIdApStone ();
		List<UserItemModel> result = UserItemModel.FindAll (x => x.masterItemId == masterItemId);
		int count = 0;
		foreach (UserItemModel ut in result) {
			count += ut.count;
		}
		return count;
	}

	/// <summary>
	/// BP回復の所持数を取得
	/// </summary>
	/// <returns>The bp item count.</returns>
	public static int GetBpItemCount ()
	{
		int masterItemId = MasterDefineModel.GetBpRecoveryItemId ();
		List<UserItemModel> result = UserItemModel.FindAll (x => x.masterItemId == masterItemId);
		int count = 0;
		foreach (UserItemModel ut in result) {
			count += ut.count;
		}
		return count;
	}
}
