/*
 * Wraps one shop listing record's JSON and keeps the listings in a static list, which Set rebuilds
 * wholesale and the Replace coroutine merges into by id. Each listing reads its currency, price,
 * stock limit, period and place from JSON. It checks the current user's balance through
 * UserModel.myUser and the purchase count through UserItemShopModel. The item or unit it sells is
 * resolved lazily from MasterItemModel or MasterUnitModel. ChangeConsumeSprite reuses
 * MasterItemModel.ChangeSprite with fixed item ids to show the currency icon.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class MasterItemShopModel : CommonModel {

	public MasterItemShopModel(object jsonString)
	{
		this.jsonObject = new JsonObject(jsonString);
	}
	
	#region static method

	/// <summary>
	/// Static, so listeners stay attached across Set and Replace calls.
	/// </summary>
	public static UnityEvent callbackItemExecuteEnd = new UnityEvent();	// リスト用 callbcackConfirmは個別に設定

	private static List<MasterItemShopModel> list = new List<MasterItemShopModel>();

	public static MasterItemShopModel Find(System.Predicate<MasterItemShopModel> match)
	{
		return list.Find(match);
	}
	
	public static List<MasterItemShopModel> FindAll(System.Predicate<MasterItemShopModel> match)
	{
		return list.FindAll(match);
	}
	
	/// <summary>
	/// Where binds to the list object current at call time and runs lazily. A later Set installs a
	/// new list that the returned sequence will not see, while Replace edits the same list, so its
	/// changes show through.
	/// </summary>
	public static IEnumerable<MasterItemShopModel> FindPlaceType(int placeType)
	{
		return list.Where(x => x.placeType == placeType);
	}

	/// <summary>
	/// Merges by id: a new id is appended, an existing one is overwritten in place, and listings
	/// absent from the input stay. It yields after every entry, so when started as a coroutine the
	/// merge spreads over frames and readers may see a partly merged list.
	/// </summary>
	public static IEnumerator Replace(object jsonString)
	{
		if (jsonString == null) yield break;
		
		JsonObject jsonObject = new JsonObject (jsonString);
		
		if (jsonObject == null) yield break;

		List<object> list = jsonObject.GetList ();
		
		for (int i = 0; i < list.Count; i++) {

			var data = new MasterItemShopModel(list[i]);
			
			var now = MasterItemShopModel.list.Find(x => x.id == data.id);
			if (now == null) {
				MasterItemShopModel.list.Add(data);
			} else {
				int index = MasterItemShopModel.list.FindIndex(x => x.id == data.id);
				MasterItemShopModel.list[index] = data;
			}

			yield return null;

		}
	}

	/// <summary>
	/// Unlike Replace, drops every previous listing before loading.
	/// </summary>
	public static void Set(object jsonString)
	{
		MasterItemShopModel.list = new List<MasterItemShopModel>();
		
		JsonObject jsonObject = new JsonObject(jsonString);
		
		if (jsonObject == null) return;
		
		List<object> list = jsonObject.GetList();
		
		for (int i = 0; i < list.Count; i++)
		{
			MasterItemShopModel.list.Add(new MasterItemShopModel(list[i]));
		}
	}

	
	#endregion
	/// <summary>
	/// Names exist only for consume types 1, 2, 3, 6, 7 and 9; any other type, including 4 and 5,
	/// gives an empty string.
	/// </summary>
	public string consumeName
	{
		get {
			if (this.consumeType == 1)	return "ゴールド";
			if (this.consumeType == 2)	return "魔王石";
			if (this.consumeType == 3)	return "有償魔王石";
			if (this.consumeType == 6)	return "魔金貨";
			if (this.consumeType == 7)	return "フレンドポイント";
			if (this.consumeType == 9)	return "カジノチップ";

			return string.Empty;
		}
	}

	/// <summary>
	/// Types 2, 3 and 6 share the icon of item id 47; an unknown type blanks the sprite name but
	/// keeps the sprite's atlas.
	/// </summary>
	public void ChangeConsumeSprite(UISprite sprite)
	{
		if (sprite == null) return;
			
		if (this.consumeType == 1)							MasterItemModel.ChangeSprite(sprite, 46);
		else if (this.consumeType == 2
			  || this.consumeType == 3
			  || this.consumeType == 6)						MasterItemModel.ChangeSprite(sprite, 47);
		else if (this.consumeType == 7)						MasterItemModel.ChangeSprite(sprite, 45);
		else if (this.consumeType == 9)						MasterItemModel.ChangeSprite(sprite, 50);
		else												sprite.spriteName = string.Empty;
	}

	/// <summary>
	/// Compares the balance matching consumeType against sellValue, inclusive: with 500 gold and a
	/// price of 300, type 1 returns true, and an equal balance also passes. Types 4, 5 and any
	/// unlisted type return false.
	/// </summary>
	public bool checkConsume
	{
		get
		{
			if (this.consumeType == 1)
			{
				return (UserModel.myUser.gameMoney >= this.sellValue);
			}
			else if (this.consumeType == 2)
			{
				return (UserModel.myUser.gameCoin >= this.sellValue);
			}
			else if (this.consumeType == 3)
			{
				return (UserModel.myUser.gamePayCoin >= this.sellValue);
			}
			else if (this.consumeType == 4 || this.consumeType == 5)
			{
				return false;
			}
			else if (this.consumeType == 6)
			{
				return (UserModel.myUser.gamePoint >= this.sellValue);
			}
			else if (this.consumeType == 7)
			{
				return (UserModel.myUser.frinedPoint >= this.sellValue);
			}
			else if (this.consumeType == 9)
			{
				return (UserModel.myUser.casinoChip >= this.sellValue);
			}

			return false;
		}
	}

	public int consumeType	{ get { return this.jsonObject.GetInt("consume_type"); } }
	public string detail	{ get { return this.jsonObject.GetString("detail"); } }
	/// <summary>
	/// goodType and goodId pick what the listing grants; outside code reaches them only through the
	/// is* flags and masterItem/masterUnit.
	/// </summary>
	private int goodType	{ get { return this.jsonObject.GetInt("good_type"); } }
	private int goodId		{ get { return this.jsonObject.GetInt("good_id"); } }
	public int goodValue	{ get { return this.jsonObject.GetInt("good_value"); } }
	public int sellValue	{ get { return this.jsonObject.GetInt("sell_value"); } }
	public int sellType		{ get { return this.jsonObject.GetInt("sell_type"); } }
	public int sellCount	{ get { return this.jsonObject.GetInt("sell_count"); } }
	public string startDate	{ get { return this.jsonObject.GetString("start_date"); } }
	public string endDate	{ get { return this.jsonObject.GetString("end_date"); } }
	public int priority		{ get { return this.jsonObject.GetInt("priority"); } }
	public int placeType	{ get { return this.jsonObject.GetInt("place_type"); } }

	/// <summary>
	/// The lookup is cached only once found, so a null result is retried on each access; a found
	/// model stays cached even if MasterItemModel.Set later rebuilds the table.
	/// </summary>
	private MasterItemModel _masterItem = null;
	public MasterItemModel masterItem
	{
		get
		{
			if (_masterItem == null) {
				_masterItem = MasterItemModel.Find(x => x.id == this.goodId);
			}
			return _masterItem;
		}
	}

	/// <summary>
	/// Same caching as masterItem, using the same goodId against the unit table.
	/// </summary>
	MasterUnitModel _masterUnit = null;
	public MasterUnitModel masterUnit
	{
		get
		{
			if (_masterUnit == null) {
				_masterUnit = MasterUnitModel.Find(x => x.id == this.goodId);
			}
			return _masterUnit;
		}
	}

	public bool isOpen		{ get { return XDate.IsOpen(this.startDate, this.endDate); } }

	public bool isItem		{ get { return this.goodType == 1; } }
	public bool isGold		{ get { return this.goodType == 2; } }
	public bool isUnit		{ get { return this.goodType == 5; } }
	public bool isCasinoChip	{ get { return this.goodType == 9; } }

	/// <summary>
	/// A zero or negative sell_count means no purchase limit.
	/// </summary>
	public bool isInfinite	{ get { return this.sellCount <= 0; } }

	public bool isSellTypeDaily		{ get { return this.sellType == 1; } }
	public bool isSellTypeMonthly	{ get { return this.sellType == 2; } }
	public bool isSellTypeYear		{ get { return this.sellType == 3; } }

	private string sellTypeName
	{
		get
		{
			switch(this.sellType)
			{
			case 0:	return "全期間";
			case 1:	return "1日";
			case 2:	return "1月";
			case 3:	return "1年";
			default: return string.Empty;
			}
		}
	}

	/// <summary>
	/// Shows the period name and bought/limit. With sellType 1, two purchases and sell_count 5, the
	/// figures read 2/5; when the user has no record for this listing, the bought figure is 0.
	/// </summary>
	public string sellDetailLabel
	{
		get
		{
			var userItemModel = UserItemShopModel.Find(x => x.masterItemShopId == id);

			if (userItemModel == null)
			{
				return "購入制限(" + this.sellTypeName + ")　0/" + this.sellCount + string.Empty;
			}

			return "購入制限(" + this.sellTypeName + ")　" + userItemModel.count + "/" + this.sellCount + string.Empty;
		}
	}

	/// <summary>
	/// Allows a purchase while the recorded count is below sellCount: 4 of 5 passes and 5 of 5
	/// fails, and having no record counts as none bought.
	/// </summary>
	public bool checkEnableSell
	{
		get
		{
			if (this.isInfinite) return true;

			var userItemModel = UserItemShopModel.Find(x => x.masterItemShopId == id);
			
			if (userItemModel == null || userItemModel.count < this.sellCount)
			{
				return true;
			}

			return false;
		}
	}


	// コインショップ
	public bool isPlaceCoinShop	  { get{ return (placeType == 1 || placeType == 0); } }
	// カジノ交換
	public bool isPlaceCasinoTrade{ get{ return (placeType == 2); } }
	// カジノ(チップ購入)
	public bool isPlaceCasinoChip { get{ return (placeType == 3); } }
}
