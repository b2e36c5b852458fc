/*
 * Represents the player's owned units, cached in a static list filled by Set or merged by Replace,
 * and evaluates the rules the unit screens check. Equipment is not stored on the unit: each slot
 * is found by searching UserItemModel for an item assigned to this unit id with a category from 4
 * to 8. The sell, fusion, skill-extension and power-up checks compare this unit with the one in
 * GameValue.selectUserUnitId and with the size of GameValue.selectList. Fusion gold is derived
 * from fusion experience.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class UserUnitModel : CommonUnitModel
{
    private static List<UserUnitModel> list = new List<UserUnitModel>();

    public static UnityEvent callbackEquipChange = new UnityEvent();

    // お気に入り情報
    public static FavoriteEvent callbackFavorite = new FavoriteEvent();
    public class FavoriteEvent : UnityEvent<UserUnitModel>
    {
    }

    /// <summary>
    /// Gives null when no cached unit has the selected id.
    /// </summary>
    public static UserUnitModel GetSelect()
    {
        return Find(x => x.id == GameValue.selectUserUnitId);
    }

    public static UserUnitModel Find(System.Predicate<UserUnitModel> match)
	{
		return list.Find(match);
	}

	public static List<UserUnitModel> FindAll(System.Predicate<UserUnitModel> match)
	{
		return list.FindAll(match);
	}

    public static List<UserUnitModel> GetAllUnits()
    {
        // Only units owned by UserModel.myUser are returned; an unset list gives a fresh empty
        // list.
        return list == null ? new List<UserUnitModel>() : FindAll(x => x.userId == UserModel.myUser.userId);
    }

	/// <summary>
	/// Counts every cached unit, whoever owns it, whose crystal equals the given id.
	/// </summary>
	public static int GetEquipCrystalCount(int id)
	{
		return list.FindAll(x => x.crystal == id).Count;
	}

    /// <summary>
    /// Status 0 removes the unit with the same id; otherwise the entry replaces it or is appended,
    /// with a yield after each.
    /// </summary>
    public static IEnumerator Replace(object jsonString)
    {
        if (jsonString == null)
            yield break;
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null)
            yield break;
        List<object> rawList = jsonObject.GetList();
        for (int i = 0; i < rawList.Count; ++i)
        {
            if (rawList[i] == null)
                continue;
            UserUnitModel data = new UserUnitModel(rawList[i]);
            UserUnitModel now = list.Find(x => x.id == data.id);
            if (data.jsonObject.GetInt("status") == 0)
            {
                list.Remove(now);
            }
            else
            {
                if (now == null)
                {
                    list.Add(data);
                }
                else
                {
                    int index = list.FindIndex(x => x.id == data.id);
                    list[index] = data;
                }
                yield return null;
            }
        }
    }

    public static void Set(object jsonString)
	{
		list = new List<UserUnitModel>();
		JsonObject jsonObject = new JsonObject(jsonString);
		if (jsonObject == null)
			return;

		List<object> rawList = jsonObject.GetList();
		for (int i = 0; i < rawList.Count; ++i)
			list.Add(new UserUnitModel(rawList[i]));
	}

	public UserUnitModel(object jsonString)
	{
		jsonObject = new JsonObject(jsonString);
	}

    //取得可能なスキル一覧
	public List<MasterSkillModel> jobAllSkills
	{
		get { return MasterJobSkillModel.GetValidSkills(mainJob.id, mainJob.maxLevel, mainJob.element); }
	}

    public int releaseSkillSlot
    {
        get { return jsonObject.GetInt("release_skill_slot"); }
    }

    //強化数
    public override int powerUpCount
    {
        get { return jsonObject.GetInt("up_count"); }
    }

	//武器
	public UserItemModel equip_user_1
	{
		// If several items for this unit share category 4, the first one in UserItemModel's list
		// is returned.
		get { return UserItemModel.Find(x => x.userUnitId == id && x.masterItem.category == 4); }
	}

	//ヘルム
	public UserItemModel equip_user_2
	{
		get { return UserItemModel.Find(x => x.userUnitId == id && x.masterItem.category == 5); }
	}

	//メール
	public UserItemModel equip_user_3
	{
		get { return UserItemModel.Find(x => x.userUnitId == id && x.masterItem.category == 6); }
	}

	//シューズ
	public UserItemModel equip_user_4
	{
		get { return UserItemModel.Find(x => x.userUnitId == id && x.masterItem.category == 7); }
	}

	//アクセサリー
	public UserItemModel equip_user_5
	{
		get { return UserItemModel.Find(x => x.userUnitId == id && x.masterItem.category == 8); }
	}

	//武器
    public override MasterItemModel equip_1
	{
		get { return equip_user_1 == null ? null : equip_user_1.masterItem; }
	}

	//ヘルム
    public override MasterItemModel equip_2
	{
		get { return equip_user_2 == null ? null : equip_user_2.masterItem; }
	}

	//メール
    public override MasterItemModel equip_3
	{
		get { return equip_user_3 == null ? null : equip_user_3.masterItem; }
	}

	//シューズ
    public override MasterItemModel equip_4
	{
		get { return equip_user_4 == null ? null : equip_user_4.masterItem; }
	}

	//アクセサリー
    public override MasterItemModel equip_5
	{
		get { return equip_user_5 == null ? null : equip_user_5.masterItem; }
	}

	/// <summary>
	/// カテゴリ名で指定したアイテムリストを取得
	/// </summary>
	/// <param name="category"></param>
	/// <returns></returns>
	public List<UserItemModel> GetValidEquipUserItem(int category = 0)
	{
		// A category of 0 or less returns every valid item; a positive category keeps only items
		// whose master item has that category.
		var itemlist = UserItemModel.GetByType(GetValidEquipItem().ToArray());
		if (category > 0)
		{
			return itemlist.FindAll(x => x.masterItem.category == category);
		}
		return itemlist;
	}

    public int maxSkillSlot
    {
        get { return MasterDefineModel.GetStartSkillSlot(); }
    }

    public override int maxLv
    {
        get { return base.maxLv; }
    }

    public int sell
    {
        get
        {
			//加算パラメータ
			int add_value = this.addHp + this.addMp + this.addAtk + this.addDef + this.addSpd + this.addMat + this.addMdf;

            int single = MasterDefineModel.GetValueToInt("SELL_UNIT_MONEY_" + rare);
            // The price grows 5% per level above 1 plus 500 per bonus stat point. For example, a
            // base of 1000 at level 11 with bonuses totalling 3 gives 1000 × 1.5 + 1500 = 3000.
            return UnityEngine.Mathf.FloorToInt(single * (1f + (lv - 1) * 0.05f) + add_value * 500);
        }
    }

	public bool isParty
	{
		get
		{
			return UserPartyModel.CheckUnitParty(id);
		}
	}
	//編集反映前のパーティかどうか
	public bool isPartyEdit
	{
		get
		{
			return UserPartyModel.CheckUnitNowParty(id);
		}
	}
	public bool isSellMax
	{
		get
		{
			// Ten selected units is the cap, and isFusionMaterial applies the same limit of 10.
			if (GameValue.selectList.Count >= 10)
			{
				return true;
			}
			return false;
		}
	}
	public bool isSell
	{
		get
		{
			if (isSellMax) return false;
			return isEnableSell;
		}
	}

	/// <summary>
	/// A favorite, or a unit in any party (not just the selected one), cannot be sold.
	/// </summary>
	public bool isEnableSell
	{
		get
		{
			// お気に入り
			if (favorite > 0)
			{
				return false;
			}
			// パーティ編成中
			if (isParty)
			{
				return false;
			}
			return true;
		}
	}

	//ユニット強化での、素材の場合
	public bool isPowerUpMaterial
	{
		get 
		{
			// A unit qualifies only if it shares the selected unit's master id, is not the
			// selected unit itself, and the selected unit is still under the power-up count cap.
			UserUnitModel select = UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);
			//上限突破している場合、カウントが上限値を上回るので、強化数的には素材になれる
			return select.powerUpCount < MasterDefineModel.GetPowerUpCountMax() && masterUnitId == select.masterUnitId && id != GameValue.selectUserUnitId;
        }
	}

	public bool isEnableFusionMaterial
	{
		get
		{
			// お気に入り
			if (favorite > 0)
			{
				return false;
			}
			// パーティ編成中
			if (isParty)
			{
				return false;
			}
			// Once favorites, party members and the selected unit itself are ruled out, a unit
			// with the same master id is accepted while the selected unit is under the cap.
			// Otherwise, when the selected unit is at max level, a unit with no plus is refused,
			// and so is any unit once the selected unit's plus total has reached GetMaxPlusValue.
			if (GameValue.selectUserUnitId == id)
			{
				return false;
			}
			else
			{
				//強化対象
				UserUnitModel select = UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);

				//強化素材の場合
				//上限突破している場合、カウントが上限値を上回るので、強化数的には素材になれる
				if (select.powerUpCount < MasterDefineModel.GetPowerUpCountMax() && masterUnitId == select.masterUnitId)
				{
					return true;
				}

				// MaxまでのLV上昇が残っていない場合 + プラスが0の場合 NG
				// →素材
				if (select.isMaxLv && totalAdd <= 0)
				{
					return false;
				}

				// MaxまでのLV上昇が残っていない場合 + プラスが0ではない場合 OK
				// →強化
				if (select.isMaxLv && totalAdd > 0)
				{
					// ユニット基礎プラスのMAX値以上は強化NG
					if (select.totalAdd >= MasterDefineModel.GetMaxPlusValue())
					{
						return false;
					}
					else
					{
						return true;
					}
				}
			}

			// 以下の条件に当てはまらない場合は基本的にOK
			// →強化
			// ・強化対象のLV上げ余地がある
			// ・強化対象のプラス上げ余地がある
			return true;
		}
	}

	public bool isFusionMaterial
	{
		get
		{
			if (GameValue.selectList.Count >= 10)
			{
				return false;
			}
			return isEnableFusionMaterial;
		}
	}

	public bool isFusion
	{
		get
		{
			// True while any of these can still grow: the unit's level, its base job level, its
			// current job level, its plus total or its power-up count. False only when all of them
			// are at their maximum.
			if (!this.isMaxLv)
			{
				return true;
			}
			if (!this.baseUserJob.isMaxLv)
			{
				return true;
			}
			if (!this.nowUserJob.isMaxLv)
			{
				return true;
			}
			// 合成可能か
			if (this.totalAdd < MasterDefineModel.GetMaxPlusValue())
			{
				return true;
			}
			// 強化可能
			//上限突破している場合、カウントが上限値を上回るので、強化上限異性も考慮する
			if (this.powerUpCount < MasterDefineModel.GetPowerUpCountMax())
			{
				return true;
			}
			return false;
		}
	}

	public bool isSkillExtend
	{
		get
		{
			// Skill-extension fodder must be a different unit that is not a favorite, is in no
			// party, and has the same element as the selected unit.
			UserUnitModel select = UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);
			if (favorite > 0)
			{
				return false;
			}
			// パーティ編成中
			if (isParty)
			{
				return false;
			}
			if (GameValue.selectUserUnitId == id)
			{
				return false;
			}
			// 属性
			if (select.element != element)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// 進化選択が可能か？
	/// </summary>
	/// <value><c>true</c> if this instance is evolution select; otherwise, <c>false</c>.</value>
	public bool isEvolutionSelect
	{
		get
		{
			// Only checks that an evolution entry exists for this master unit; isEvolution also
			// requires the normal level cap.
			var master = MasterUnitEvolutionModel.Find(x => x.masterUnitId == this.masterUnitId);
			if (master == null)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// 進化可能か？
	/// </summary>
	/// <value><c>true</c> if this instance is evolution; otherwise, <c>false</c>.</value>
	public bool isEvolution
	{
		get
		{
			if (!isMaxNormalLv)
			{
				return false;
			}
			if (MasterUnitEvolutionModel.checkEvol(masterUnitId))
			{
				return true;
			}
			return false;
		}
	}
	
	/// <summary>
	/// 精霊鉱が可能か？
	/// </summary>
	/// <value><c>true</c> if this instance is crystal; otherwise, <c>false</c>.</value>
	public bool isCrystal
	{
		get
		{
			// Requires both the final level cap and a maxed base job.
			if(!isMaxFinalLv)
			{
				return false;
			}
			if (!this.baseUserJob.isMaxLv)
			{
				return false;
			}
			return true;
		}
	}

	// 経験値算出用の現在まで獲得した総経験値を取得
	public int totalExp
	{
		// Experience gained across all earlier levels at this rarity, plus progress within the
		// current level.
		get { return MasterLevelUnitModel.GetTotalExpCastLv(lv, rare) + exp; }
    }

	public int GetFusionExp(int element)
	{
		int value = MasterDefineModel.GetValueToInt("FUSION_UNIT_EXP_" + rare);
		int magvalue = MasterDefineModel.GetValueToInt("FUSION_DIFFERENT_ELEMENT_EXP_MAG");
		//属性が一致した場合
		if (element == this.element)
		{
			magvalue = MasterDefineModel.GetValueToInt("FUSION_SAME_ELEMENT_EXP_MAG");
		}
		// The magnifications are stored as percentages, and a matching element swaps in the
		// same-element rate. For example, totalExp 1000, a rarity value of 200, bonusExp 50 and a
		// rate of 150 give floor(1000 × 0.2) = 200, then (200 + 200 + 50) × 1.5 = 675.
		float magnification = magvalue / 100f;

		int cast_val = UnityEngine.Mathf.FloorToInt(this.totalExp * 0.2f);
		return UnityEngine.Mathf.FloorToInt((cast_val + value + masterUnit.bonusExp) * magnification);
	}

	public int GetFusionGold(int element)
	{
		int exp = GetFusionExp(element);

		// Gold scales with the same experience figure, so a matching element also raises the cost.
		int gold = UnityEngine.Mathf.FloorToInt(exp * MasterDefineModel.GetFusionUnitGoldRate());
		return gold;
	}
}
