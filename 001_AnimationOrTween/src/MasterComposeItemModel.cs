/*
 * Holds compose recipes: the town where an item can be made, the item made, the money needed and a
 * display priority. Each recipe gathers its material rows from MasterComposeItemConditionModel by
 * its own id and checks them against the user's item counts from UserItemModel to decide whether
 * it can be made and whether it is shown. The condition list is cached on first access, so the
 * condition table must be Set before that.
 */
using System;
using System.Collections.Generic;

public class MasterComposeItemModel : CommonModel
{
    private static List<MasterComposeItemModel> list = new List<MasterComposeItemModel> ();

    public MasterComposeItemModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }

    /**
     * master_town_id	int	このアイテムの錬成が可能な拠点ID
	master_item_id	int	作成するアイテムID
	need_money	int	錬成時に必要なお金
	priority	int	優先度（この数字が大きい順に表示されます）
     */
    public int masterTownId
    {
        get
        {
            return jsonObject.GetInt("master_town_id");
        }
    }

    public int masterItemId
    {
        get
        {
            return jsonObject.GetInt("master_item_id");
        }
    }

    public int needMoney
    {
        get
        {
            return jsonObject.GetInt("need_money");
        }
    }

    public int priority
    {
        get
        {
            return jsonObject.GetInt("priority");
        }
    }

    public MasterTownModel masterTown
    {
        get
        {
            // Not cached; each access searches the town master.
            return MasterTownModel.Find(x=>x.id == masterTownId);
        }
    }

    public static MasterComposeItemModel Find(Predicate<MasterComposeItemModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterComposeItemModel> FindAll(Predicate<MasterComposeItemModel> match)
    {
        return list.FindAll(match);
    }
    public static void Set(object jsonString)
    {
        list = new List<MasterComposeItemModel>();
        JsonObject j = new JsonObject(jsonString);
        if (j == null) return;

        List<object> js = j.GetList();
        for (int i = 0; i < js.Count; i++) list.Add(new MasterComposeItemModel(js[i]));
    }

    // このアイテムの錬成に必要な素材リスト
    public List<MasterComposeItemConditionModel> masterComposeItemConditionList
    {
        get
        {
            if (_masterComposeItemConditionList == null)
            {
                _masterComposeItemConditionList = MasterComposeItemConditionModel.FindAll(x=>x.masterComposeItemId == this.id);
            }

            return _masterComposeItemConditionList;
        }
    }
    List<MasterComposeItemConditionModel> _masterComposeItemConditionList;

    // 錬成に必要なアイテムを持っているかのチェック
    public bool CheckCompose()
    {
        // Every material must be held in at least its required count; a recipe with no conditions
        // passes. Example: needing 3 while holding 2 fails.
        foreach (var v in masterComposeItemConditionList)
        {
            /**
             * 錬成必要素材の持ち数と比較
             */
            if (UserItemModel.GetItemsCount(v.masterItemId) < v.count)
            {
                //　一つでも足りないものがあればfalse
                return false;
            }
        }

        return true;
    }

    // この項目がリストに表示されるかどうかのチェック
    public bool IsShowList()
    {
        // Show type 0 is skipped, show type 1 hides the recipe when none of that material is held,
        // and any other show type never hides it.
        foreach (var v in masterComposeItemConditionList)
        {
            // 表示条件のないアイテムは判定しない
            if (v.IsShowTypeAll)
            {

            }
            // 表示される条件に持っているアイテムがない場合、表示しない
            else if (v.showType == 1 && UserItemModel.GetItemsCount(v.masterItemId) <= 0)
            {
                return false;
            }
        }

        return true;
    }

    public MasterItemModel masterItem
    {
        get
        {
            if (_masterItem == null)
            {
                // Cached once found, as in the condition model.
                _masterItem = MasterItemModel.Find(x => x.id == masterItemId);
            }
            return _masterItem;
        }
    }
    MasterItemModel _masterItem;
}
