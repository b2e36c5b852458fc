/*
 * Keeps unit evolution master rows in a static list that Set rebuilds from JSON. checkEvol finds
 * the first row for a unit and checks up to five material slots against the user's item counts.
 * Instance properties look up the evolved unit once and scale each of its base stats by the
 * defined level-1 rate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterUnitEvolutionModel : CommonModel {
	
	public MasterUnitEvolutionModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

	//-------------------- static --------------------//
	private static List<MasterUnitEvolutionModel> list = new List<MasterUnitEvolutionModel>();

	public static MasterUnitEvolutionModel Find(Predicate<MasterUnitEvolutionModel> match)
	{
		return list.Find(match);
	}
	public static List<MasterUnitEvolutionModel> FindAll(Predicate<MasterUnitEvolutionModel> match)
	{
		return list.FindAll(match);
	}

    /// <summary>
    /// 進化が可能かチェック
    /// </summary>
    public static bool checkEvol(int masterUnitId)
    {
        // Only the first evolution row for the unit is checked.
        MasterUnitEvolutionModel evole = Find(x => x.masterUnitId == masterUnitId);

        // A unit with no evolution row cannot evolve.
        if (evole == null)
            return false;

        //アイテムチェック
        if (evole.item_id_1 > 0 && UserItemModel.GetItemsCount(evole.item_id_1) < evole.item_count_1)
            return false;
        // A slot counts only if its item id is positive, and then the user must own at least its
        // count. Example: item_id_2 = 7 and item_count_2 = 3 with 2 owned returns false.
        if (evole.item_id_2 > 0 && UserItemModel.GetItemsCount(evole.item_id_2) < evole.item_count_2)
            return false;
        if (evole.item_id_3 > 0 && UserItemModel.GetItemsCount(evole.item_id_3) < evole.item_count_3)
            return false;
        if (evole.item_id_4 > 0 && UserItemModel.GetItemsCount(evole.item_id_4) < evole.item_count_4)
            return false;
        if (evole.item_id_5 > 0 && UserItemModel.GetItemsCount(evole.item_id_5) < evole.item_count_5)
            return false;
        // Slots 1 to 5 are all checked here.
        return true;
    }

    public static void Set(object jsonString)
	{
		list = new List<MasterUnitEvolutionModel>();

		JsonObject json = new JsonObject(jsonString);
		if (json == null) return;

		var jsonList = json.GetList();
		for (int i = 0; i < jsonList.Count; ++i)
			list.Add(new MasterUnitEvolutionModel(jsonList[i]));
	}
	//---------------- end of static -----------------//

	// 進化先ユニットマスタId
	public int evolutionUnitId { get { return jsonObject.GetInt("evolution_unit_id"); } }

	// 進化に使う素材１
	public int item_id_1 { get { return jsonObject.GetInt("item_id_1"); } }

	// 進化に使う素材数１
	public int item_count_1 { get { return jsonObject.GetInt("item_count_1"); } }

	// 進化に使う素材２
	public int item_id_2 { get { return jsonObject.GetInt("item_id_2"); } }

	// 進化に使う素材数２
	public int item_count_2 { get { return jsonObject.GetInt("item_count_2"); } }

	// 進化に使う素材３
	public int item_id_3 { get { return jsonObject.GetInt("item_id_3"); } }

	// 進化に使う素材数３
	public int item_count_3 { get { return jsonObject.GetInt("item_count_3"); } }

	// 進化に使う素材４
	public int item_id_4 { get { return jsonObject.GetInt("item_id_4"); } }

	// 進化に使う素材数４
	public int item_count_4 { get { return jsonObject.GetInt("item_count_4"); } }

	// 進化に使う素材５
	public int item_id_5 { get { return jsonObject.GetInt("item_id_5"); } }

	// 進化に使う素材数５
	public int item_count_5 { get { return jsonObject.GetInt("item_count_5"); } }

	/// <summary>
	/// Holds the evolved unit's master once it has been found, so later stat reads skip the lookup.
	/// </summary>
	private MasterUnitModel _evolutionUnit = null;

	/// <summary>
	/// 進化後のユニットマスタ
	/// </summary>
	public MasterUnitModel evolutionUnit { get {
		// If no unit matches, the field stays null and the lookup is repeated on the next access.
		if (_evolutionUnit == null) {
			_evolutionUnit = MasterUnitModel.Find (x => x.id == evolutionUnitId);
		}
		return _evolutionUnit;
	} }

	/// <summary>
	/// 進化後のHP(レベル１の場合)
	/// </summary>
	public int GetLv1Hp { 
		// The cast truncates toward zero. Example: hp 301 with a rate of 0.5 gives 150.5, which
		// becomes 150.
		get { return (int)(evolutionUnit.hp * MasterDefineModel.GetUnitStatusFirstRate()); }
	}

	/// <summary>
	/// 進化後のMP(レベル１の場合)
	/// </summary>
	public int GetLv1Mp { 
		get { return (int)(evolutionUnit.mp * MasterDefineModel.GetUnitStatusFirstRate()); }
	}

	/// <summary>
	/// 進化後の攻撃力(レベル１の場合)
	/// </summary>
	public int GetLv1Atk { 
		get { return (int)(evolutionUnit.atk * MasterDefineModel.GetUnitStatusFirstRate()); }
	}

	/// <summary>
	/// 進化後の防御力(レベル１の場合)
	/// </summary>
	public int GetLv1Def { 
		get { return (int)(evolutionUnit.def * MasterDefineModel.GetUnitStatusFirstRate()); }
	}

	/// <summary>
	/// 進化後の魔力(レベル１の場合)
	/// </summary>
	public int GetLv1Mat { 
		get { return (int)(evolutionUnit.mat * MasterDefineModel.GetUnitStatusFirstRate()); }
	}

	/// <summary>
	/// 進化後の魔防(レベル１の場合)
	/// </summary>
	public int GetLv1Mdf { 
		get { return (int)(evolutionUnit.mdf * MasterDefineModel.GetUnitStatusFirstRate()); }
	}

	/// <summary>
	/// 進化後の素早さ(レベル１の場合)
	/// </summary>
	public int GetLv1Spd { 
		// Speed uses the same rate and truncation as the other level-1 stats above.
		get { return (int)(evolutionUnit.spd * MasterDefineModel.GetUnitStatusFirstRate()); }
	}
}
