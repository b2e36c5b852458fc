/*
 * Troop master rows are loaded from JSON into a static list that Set replaces on each call. Each
 * troop's data field holds enemy ids separated by '_', and the enemies property resolves them
 * through MasterEnemyModel, so enemy data must be loaded first.
 */
using System;
using System.Collections.Generic;

public class MasterEnemyTroopModel : CommonModel
{
    static private List<MasterEnemyTroopModel> list = new List<MasterEnemyTroopModel>();

    static public MasterEnemyTroopModel Find(Predicate<MasterEnemyTroopModel> match)
    {
        return list.Find(match);
    }

    static public List<MasterEnemyTroopModel> FindAll(Predicate<MasterEnemyTroopModel> match)
    {
        return list.FindAll(match);
    }

    static public void Set(object jsonString)
    {
        list = new List<MasterEnemyTroopModel>();
        JsonObject getter = new JsonObject(jsonString);
        if (getter == null) return;
        List<object> itemList = getter.GetList();
        for (int i = 0; i < itemList.Count; ++i) list.Add(new MasterEnemyTroopModel(itemList[i]));
    }

    private string data
    {
        get
        {
            return jsonObject.GetString("data");
        }
    }
    public List<MasterEnemyModel> enemies
    {
        get
        {
            List<MasterEnemyModel> list = new List<MasterEnemyModel>();
            // This list is rebuilt on every access.
            string[] array = data.Split('_');
            foreach (string str in array)
            {
                // Unlike the skill lookups, an id with no matching enemy adds a null entry, so the
                // list always has one slot per id and keeps each enemy's position.
                list.Add(MasterEnemyModel.Find(x => x.id.ToString() == str));
            }
            return list;
        }
    }
    public MasterEnemyTroopModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }
}
