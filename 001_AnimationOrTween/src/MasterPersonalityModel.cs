/*
 * Loads personality rows from JSON into a static list that callers search by predicate. The class
 * declares no field getters of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class MasterPersonalityModel : CommonModel
{
    public MasterPersonalityModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString);
    }

    static List<MasterPersonalityModel> list = new List<MasterPersonalityModel>();

    //Find
    public static MasterPersonalityModel Find(System.Predicate<MasterPersonalityModel> match)
    {
        return list.Find(match);
    }

    //FindAll
    public static List<MasterPersonalityModel> FindAll(System.Predicate<MasterPersonalityModel> match)
    {
        return list.FindAll(match);
    }

    //Set
    public static void Set(object jsonString)
    {
        // The list is replaced before parsing, so a reload drops all earlier rows. Each array
        // element becomes one model.
        list = new List<MasterPersonalityModel>();
        JsonObject obj = new JsonObject(jsonString);
        if (obj == null)
        {
            return;
        }
        List<object> tmpList = obj.GetList();
        for (int i = 0; i < tmpList.Count; i++)
        {
            list.Add(new MasterPersonalityModel(tmpList[i]));
        }
    }
}
