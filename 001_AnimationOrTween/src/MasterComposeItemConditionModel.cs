/*
 * Lists the materials for compose recipes: each row ties a recipe id to an item id, a required
 * count and a show type. MasterComposeItemModel groups these rows by master_compose_item_id to
 * check materials and visibility. Set replaces the static table wholesale.
 */
using System;
using System.Collections.Generic;

public class MasterComposeItemConditionModel : CommonModel
{
    private static List<MasterComposeItemConditionModel> list = new List<MasterComposeItemConditionModel> ();

    public MasterComposeItemConditionModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }

    public int masterComposeItemId
    {
        get
        {
            return jsonObject.GetInt("master_compose_item_id");
        }
    }

    public int masterItemId
    {
        get
        {
            return jsonObject.GetInt("master_item_id");
        }
    }

    public int count
    {
        get
        {
            return jsonObject.GetInt("count");
        }
    }

    public int showType
    {
        get
        {
            return jsonObject.GetInt("show_type");
        }
    }

    public bool IsShowTypeAll
    {
        get
        {
            // Show type 0 means the material never hides its recipe from the list.
            return showType == 0;
        }
    }

    public static MasterComposeItemConditionModel Find(Predicate<MasterComposeItemConditionModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterComposeItemConditionModel> FindAll(Predicate<MasterComposeItemConditionModel> match)
    {
        return list.FindAll(match);
    }
    public static void Set(object jsonString)
    {
        // Rows from earlier calls are dropped; recipe objects that already cached their condition
        // lists keep the old rows.
        list = new List<MasterComposeItemConditionModel>();
        JsonObject j = new JsonObject(jsonString);
        if (j == null) return;

        List<object> js = j.GetList();
        for (int i = 0; i < js.Count; i++) list.Add(new MasterComposeItemConditionModel(js[i]));
    }

    private MasterItemModel _masterItem;
    public MasterItemModel masterItem
    {
        get
        {
            // A miss leaves null, so the item master is searched again on the next access.
            if (_masterItem == null)
            {
                _masterItem = MasterItemModel.Find(x => x.id == masterItemId);
            }
            return _masterItem;
        }
    }
}
