/*
 * Wraps rows of an animation event master table, each parsed from JSON and kept in a static list
 * that Set replaces and Find and FindAll search. Each property reads its field from the row's
 * JsonObject on every access, with no caching. The generic key_1 to key_4 strings serve several
 * uses: key_1 as a sound index and as the suffix of the effect atlas key, and key_2 and key_3 as
 * the addX and addY numbers.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MasterAnimationEventModel : CommonModel
{
    private static List<MasterAnimationEventModel> list = new List<MasterAnimationEventModel> ();
    public static MasterAnimationEventModel Find(Predicate<MasterAnimationEventModel> match)
    {
        return list.Find(match);
    }

    public static List<MasterAnimationEventModel> FindAll(Predicate<MasterAnimationEventModel> match)
    {
        return list.FindAll(match);
    }

    /// <summary>
    /// Discards the previous table before parsing, so rows from an earlier call do not survive;
    /// each element of the top-level JSON list becomes one model.
    /// </summary>
    public static void Set(object jsonString)
    {
        list = new List<MasterAnimationEventModel> ();
        JsonObject j = new JsonObject (jsonString);
        if (j == null) return;

        List<object> js = j.GetList ();
        for (int i = 0; i < js.Count; i++) list.Add (new MasterAnimationEventModel (js [i]));
    }

    public MasterAnimationEventModel(object jsonString)
    {
        this.jsonObject = new JsonObject(jsonString);
    }

    /**
     * master_animation_id	int	モデルのID
action	string	エフェクトのタイプ
start_time	int	エフェクト開始の秒数×100
key_1	string	エフェクトに必要な値
key_2	string	エフェクトに必要な値
key_3	string	エフェクトに必要な値
key_4	string	エフェクトに必要な値
     */

    public int masterAnimationId
    {
        get
        {
            return jsonObject.GetInt("master_animation_id");
        }
    }

    public string action
    {
        get
        {
            return jsonObject.GetString("action");
        }
    }

    public float startTime
    {
        get
        {
            // Dividing as float keeps the fraction, e.g. a stored 150 becomes 1.5.
            return (float)jsonObject.GetInt("start_time")/100;
        }
    }

    public string key_1
    {
        get
        {
            return jsonObject.GetString("key_1");
        }
    }

    public string key_2
    {
        get
        {
            return jsonObject.GetString("key_2");
        }
    }

    public string key_3
    {
        get
        {
            return jsonObject.GetString("key_3");
        }
    }

    public string key_4
    {
        get
        {
            return jsonObject.GetString("key_4");
        }
    }

    public float addX
    {
        get
        {
            // A missing or empty key_2 gives 0; a non-numeric value makes float.Parse throw.
            return isKey2 ? float.Parse(key_2) : 0;
        }
    }

    public float addY
    {
        get
        {
            return isKey3 ? float.Parse(key_3) : 0;
        }
    }

    // キーからSEインデックスを取得
    public int seIndex
    {
        get {

            // An empty key_1 yields 0; otherwise int.Parse is used, which throws on text that is
            // not an integer.
            return isKey1 ? int.Parse (key_1) : 0;
        }
    }

    // key_1があるかどうか
    public bool isKey1 { get { return !string.IsNullOrEmpty(key_1); } }


    // key_2があるかどうか
    public bool isKey2 { get { return !string.IsNullOrEmpty(key_2); } }

    // key_3があるかどうか
    public bool isKey3 { get { return !string.IsNullOrEmpty(key_3); } }

    // key_4があるかどうか
    public bool isKey4 { get { return !string.IsNullOrEmpty(key_4); } }

    private string effectKey { get { return "effect_" + key_1; } }

    public UIAtlas uiAtlas
    {
        get
        {
            return effectObject.GetComponent<UIAtlas>();
        }
    }

    public GameObject effectObject
    {
        // Calls GameCore.instance.CreateAtlas with "effect_" plus key_1 on every access; uiAtlas
        // goes through this too, so each read makes a new call.
        get
        {
            return GameCore.instance.CreateAtlas(effectKey, false);
        }
    }
}
