/*
 * Keeps town shop master rows in a static list that Set rebuilds from JSON. For each unlock type,
 * isOpen and isNextOpen compare the row's need_rank with the user's arena rank or level, or with
 * dungeon clear status. GetShops then builds the shop list from those results. Other static
 * helpers use GameValue.selectValue as the selected town id to find that shop, its goods or its
 * compose items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterTownModel : CommonModel
{
	public MasterTownModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	private static List<MasterTownModel> list = new List<MasterTownModel>();

	public static MasterTownModel Find(Predicate<MasterTownModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterTownModel> FindAll(Predicate<MasterTownModel> match)
	{
		return list.FindAll(match);
	}
	//開いているお店をGetする
	public static List<MasterTownModel> GetShops(int type)
	{
		// Built in three groups, arena rank, user rank and dungeon clear: each group's open shops
		// first, then its first not-yet-open shop. The final Reverse puts the dungeon group's
		// upcoming shop at the top and the arena group's open shops at the end.
		var result = GetOpenList(type, TownNeedType.ArenaRank);
		var next = GetOpenNext(type, TownNeedType.ArenaRank);

		if(next != null)
			result.Add(next);

		result.AddRange( GetOpenList(type, TownNeedType.UserRank) );
		next = GetOpenNext(type, TownNeedType.UserRank);
		if(next != null)
			result.Add(next);

		result.AddRange( GetOpenList(type, TownNeedType.DungeonClear) );
		next = GetOpenNext(type, TownNeedType.DungeonClear);
		if(next != null)
			result.Add(next);

		result.Reverse();

		return result;
	}

	//開いているお店をGetする
	private static List<MasterTownModel> GetOpenList(int type, int needType)
	{
		return FindAll(x => x.type == type && x.needType == needType && x.isOpen);
	}
	//まだ開店していないが開店になるのを表示するお店をGetする
	private static MasterTownModel GetOpenNext(int type, int needType)
	{
		// Find returns only the first not-yet-open row in load order, so each unlock type shows at
		// most one upcoming shop.
		return Find(x => x.type == type && x.needType == needType && x.isNextOpen);
	}

	public static MasterTownModel GetSelectShop()
	{
		// selectValue is read as the selected town id. If no row matches, null is returned.
		return Find(x => x.id == GameValue.selectValue);
	}

	public static List<MasterTownGoodsModel> GetSelectGoods()
	{
		return MasterTownGoodsModel.FindAll(x => x.masterTownId == GameValue.selectValue);
	}

	public static List<MasterComposeItemModel> GetSelectMasterComposeItemList()
	{
		return MasterComposeItemModel.FindAll(x => x.masterTownId == GameValue.selectValue);
	}

	public static void Set(object jsonString)
	{
		list = new List<MasterTownModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterTownModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	// タイプ
	public int type { get { return jsonObject.GetInt("type"); } }

	// 開幕制御タイプ
	public int needType { get { return jsonObject.GetInt("need_type"); } }

	// 解放流派
	public int needRank { get { return jsonObject.GetInt("need_rank"); } }

	// プライオリティ
	public int priority { get { return jsonObject.GetInt("priority"); } }

	/// <summary>
	/// 解放タイプによって条件を本人の値を返す
	/// </summary>
	public int needTypeRank
	{
		get
		{
			// The result depends on the unlock type. For dungeon clear it returns need_rank
			// itself, which is used as a dungeon id. An unrecognised type returns 0.
			if(needType == TownNeedType.ArenaRank)
			{
				return UserModel.myUser.arenaBattleRank;
			}
			if(needType == TownNeedType.UserRank)
			{
				return UserModel.myUser.level;
			}
			if(needType == TownNeedType.DungeonClear)
			{
				//ダンジョンIDで管理しているので
				return needRank;
			}
			return 0;
		}
	}

	/// <summary>
	/// 解放タイプによって条件仕分けを行い、テキストにして返す
	/// </summary>
	public string needDisplay
	{
		get
		{
			if(needType == TownNeedType.ArenaRank)
			{
				// The text shows the required value from need_rank, not the user's current value.
				return "[b]バトルランク "+ needRank + "必要[/b]";
			}
			if(needType == TownNeedType.UserRank)
			{
				return "[b]プレイヤーランク "+ needRank + "必要[/b]";
			}
			if(needType == TownNeedType.DungeonClear)
			{
				return "[b]"+this.dungeon.name+"クリア[/b]";
			}
			return string.Empty;
		}
	}

	private MasterDungeonModel _dungeon;
	private MasterDungeonModel dungeon
	{
		get
		{
			// The dungeon is looked up with need_rank as its id and cached once it is found.
			if(this._dungeon == null)
			{
				//ダンジョンIDで管理しているので
				this._dungeon = MasterDungeonModel.Find( x => x.id == needRank );
			}
			return this._dungeon;
		}
	}

	/// <summary>
	/// 開幕フラグ
	/// </summary>
	/// <returns>The open.</returns>
	public bool isOpen
	{
		get
		{
			//クエスト
			if(needType == TownNeedType.DungeonClear)
			{
				// For dungeon clear rows, needTypeRank returns need_rank, so this checks whether
				// that dungeon id has been cleared.
				return UserDungeonModel.CheckClear(this.needTypeRank);
			}
			else
			{
				// For rank types, the shop opens once the user's value reaches the requirement.
				// Example: level 12 against need_rank 12 is open, and level 11 is not.
				return this.needTypeRank >= this.needRank;
			}
		}
	}
	/// <summary>
	/// 次に開幕フラグ
	/// </summary>
	/// <returns>The next open.</returns>
	private bool isNextOpen
	{
		get
		{
			// For dungeon rows, this is simply the opposite of isOpen.
			if(needType == TownNeedType.DungeonClear)
			{
				return !this.isOpen;
			}
			else
			{
				// For rank types, this is true while the user's value is below need_rank, which is
				// exactly when isOpen is false.
				return (this.needRank > this.needTypeRank);
			}
		}
	}

	/// <summary>
	/// 商品リスト情報
	/// </summary>
	public List<MasterTownGoodsModel> Goods{ get{ 
			// The goods are filtered on every access, with no caching.
			return MasterTownGoodsModel.FindAll(x => x.masterTownId == this.id);
		}
	}

	/// <summary>
	/// 強化タイプであるか
	/// </summary>
	/// <returns><c>true</c> if this instance is strength; otherwise, <c>false</c>.</returns>
	public bool isStrength
	{
		get
		{
			// Types 6, 10 and 12 use the strengthen wording. Every other type uses the compose
			// wording.
			return this.type == 6 || this.type == 10 || this.type == 12;
		}
	}

	/// <summary>
	/// 合成を押した場合に確認用で表示するタイトル
	/// </summary>
	/// <returns>The confirm title.</returns>
	public string ConfirmTitle
	{
		get
		{
			return this.isStrength ? "強化確認" : "合成確認";
		}
	}

	/// <summary>
	/// 合成を押した場合に確認用で表示する文章
	/// </summary>
	/// <returns>The confirm detail.</returns>
	public string ConfirmDetail
	{
		get
		{
			return this.isStrength ? "強化しますか？" : "合成しますか？";
		}
	}
}
