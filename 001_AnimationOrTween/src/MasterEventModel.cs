/*
 * Event master rows are kept in a static list that Set replaces from JSON, and each row wraps one
 * JsonObject exposing type, value and a background number. The background number is turned into an
 * atlas name and loaded through GameCore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MasterEventModel : CommonModel
{
    static private List<MasterEventModel> list = new List<MasterEventModel>();

    static public MasterEventModel Find(Predicate<MasterEventModel> match)
    {
        return list.Find(match);
    }

    static public List<MasterEventModel> FindAll(Predicate<MasterEventModel> match)
    {
        return list.FindAll(match);
    }

    static public void Set(object jsonString)
    {
        list = new List<MasterEventModel>();
        JsonObject getter = new JsonObject(jsonString);
        if (getter == null) return;
        List<object> itemList = getter.GetList();
        for (int i = 0; i < itemList.Count; ++i) list.Add(new MasterEventModel(itemList[i]));
    }

    public int type { get { return jsonObject.GetInt("type"); } }

    public int value { get { return jsonObject.GetInt("value"); } }

    public int bg { get { return jsonObject.GetInt("bg"); } }

    /// <summary>
    /// For example, bg 3 gives the name "bg_3".
    /// </summary>
    public string bgAtlasName { get { return "bg_" + bg; } }

    public UIAtlas bgAtlas
    {
        get
        {
            // A new atlas is requested from GameCore on every read, because the result is not
            // cached.
            return GameCore.instance.CreateAtlas(bgAtlasName, false).GetComponent<UIAtlas>();
        }
    }
    public MasterEventModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }
}
