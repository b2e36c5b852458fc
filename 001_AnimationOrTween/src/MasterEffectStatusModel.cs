/*
 * Holds status rows attached to skill effects in a static list that Set replaces on each load.
 * GetEffects returns every row for one effect id and backs MasterEffectModel.addEffect. Display
 * text and icon names are derived from type, effect and value, with the sign of value choosing
 * strengthen or weaken wording when type is 1. CheckTargetElement filters a row by element.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// スキル効果ステータス
/// </summary>
public class MasterEffectStatusModel : CommonModel
{
    public MasterEffectStatusModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString as object);
    }

    static List<MasterEffectStatusModel> list = new List<MasterEffectStatusModel>();

    public static MasterEffectStatusModel Find(Predicate<MasterEffectStatusModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterEffectStatusModel> FindAll(Predicate<MasterEffectStatusModel> match)
    {
        return list.FindAll(match);
    }

    public static List<MasterEffectStatusModel> GetEffects(int masterEffectId)
    {
        // Returns an empty list, not null, when no row matches.
        return FindAll(x => x.masterEffectId == masterEffectId);
    }

    //解析
    public static void Set(object jsonString)
    {
        list = new List<MasterEffectStatusModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) { return; }

        List<object> objectList = jsonObject.GetList();
        for (int i = 0; i < objectList.Count; i++)
        {
            list.Add(new MasterEffectStatusModel(objectList[i]));
        }
    }

    /// <summary>
    /// スキル効果master_id
    /// </summary>
    public int masterEffectId
    {
        get { return jsonObject.GetInt("master_effect_id"); }
    }
    /// <summary>
    /// 強化=1　弱体=200より大きい　状態変化(暗闇・眠りなど)=2
    /// </summary>
    public int type
    {
        get { return jsonObject.GetInt("type"); }
    }
    /// <summary>
    /// 有効ターン数
    /// </summary>
    public int turn
    {
        get { return jsonObject.GetInt("turn"); }
    }
    /// <summary>
    /// type=1なら能力強化弱体化　type2000以上なら状態変化(毒吸収など)　それ以下なら特殊２
    /// </summary>
    public int effect
    {
        get { return jsonObject.GetInt("effect"); }
    }
    /// <summary>
    /// スキル効果値 
    /// </summary>
    public int value
    {
        get { return jsonObject.GetInt("value"); }
    }
    public int hit
    {
        get { return jsonObject.GetInt("hit"); }
    }
    /// <summary>
    /// 対象属性敵
    /// </summary>
    public int targetElement
    {
        get { return jsonObject.GetInt("target_element"); }
    }

    /// <summary>
    /// UI表示用効果名
    /// </summary>
    /// <value>The display name.</value>
    public string displayName
    {
        get
        {
            return GameWord.GetEffectStatusName(effect, tailStr);
        }
    }

    public string tailStr
    {
        get
        {
            if (type == 1)
            {
                // Zero counts as a weakening, not a strengthening.
                return value <= 0 ? "弱化" : "強化";
            }
            // Other types add no suffix.
            return string.Empty;
        }
    }

    /// <summary>
    /// ステータス名を表示用文字列で取得
    /// </summary>
    public string iconName
    {
        get
        {
            string sp = "eff_st_" + effect;
            if (type == 1)
            {
                // Example: effect 10 with type 1 and value 30 gives "eff_st_10_1", and value -20
                // gives "eff_st_10_2". Type 2 leaves "eff_st_10".
                sp += "_" + (value <= 0 ? "2" : "1");
            }
            switch (effect)
            {
                case 7:
                case 8:
                case 10:
                case 11:
                case 12:
                case 15:
                case 17:
                case 19:
                case 20:
                case 24:
                case 136:
                case 137:
                case 138:
                case 139:
                case 140:
                case 146:
                case 147:
                case 148:
                case 149:
                case 150:
                case 154:
                    return sp;
            }
            // Effects not listed above have no icon, even though a name was built.
            return string.Empty;
        }
    }


    public bool isIcon
    {
        get
        {
            // True only for effects in the iconName list.
            return (iconName != string.Empty);
        }
    }

    /// <summary>
    /// この状態異常に効果がある属性か判定
    /// </summary>
    /// <returns><c>true</c>, if target element was checked, <c>false</c> otherwise.</returns>
    /// <param name="element">Element.</param>
    public bool CheckTargetElement(int element)
    {
        // A non-positive element accepts every row.
        if (element <= 0) { return true; }

        // A targetElement of 1 or below matches any element. Otherwise it must equal element
        // exactly, so 3 against 2 gives false.
        if (targetElement <= 1 ||
            targetElement == element) {
            return true;
        }
        return false;
    }
}
