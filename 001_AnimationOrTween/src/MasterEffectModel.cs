/*
 * Holds skill effect rows in a static list that Set replaces on each load, and derives display and
 * battle facts from the row's mode, target and type numbers. Sprite name properties map those
 * numbers to icon names and return an empty string for values they do not handle. The IsTarget and
 * is helpers classify targets and effect kinds against TargetType and MasterSkillModel's enums.
 * addEffect pulls the linked MasterEffectStatusModel rows once. PreLoadAtlas walks the effect's
 * animation events so their effect resources are read before use.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// スキル効果
/// </summary>
public class MasterEffectModel : CommonModel
{
    private List<MasterEffectStatusModel> _addEffect = null;

    public MasterEffectModel(object jsonString)
    {
        jsonObject = new JsonObject(jsonString as object);
    }

    static List<MasterEffectModel> list = new List<MasterEffectModel>();

    public static MasterEffectModel Find(Predicate<MasterEffectModel> match)
    {
        return list.Find(match);
    }
    public static List<MasterEffectModel> FindAll(Predicate<MasterEffectModel> match)
    {
        return list.FindAll(match);
    }

    //解析
    public static void Set(object jsonString)
    {
        list = new List<MasterEffectModel>();
        JsonObject jsonObject = new JsonObject(jsonString);
        if (jsonObject == null) { return; }

        List<object> objectList = jsonObject.GetList();
        for (int i = 0; i < objectList.Count; i++)
        {
            list.Add(new MasterEffectModel(objectList[i]));
        }
    }

    /// <summary>
    /// テキスト置換済みスキル詳細を取得
    /// </summary>
    /// <returns>The display detail.</returns>
    /// <param name="name">メイン対象に置換するテキスト</param>
    public string GetDisplayDetail(string name)
    {
        // detail is the format string and name fills {0}. Any other brace in detail makes
        // string.Format throw FormatException.
        return string.Format(detail, name);
    }

    /// <summary>
    /// Values match the row's target number. Max is one past the last target, not a target itself.
    /// </summary>
    public enum TargetType
    {
        //　==========
        // 攻撃スキルも含む
        // 敵単体
        EnemySingle = 1,
        // 味方単体
        PlayerSingle = 2,
        // 敵複数
        EnemyAll = 3,
        // 味方複数
        PlayerAll = 4,
        // 対象は自分自身
        Oneself = 5,
        // 敵複数 ランダム
        EnemyRandom = 6,
        // 味方複数 ランダム
        PlayerRandom = 7,
        // 敵味方複数 ランダム
        AllRandom = 8,
        // ==========
        Max = 9
    }

    /// <summary>
    /// モードに対応するスプライト名を取得
    /// ブレススキルは別で対応
    /// </summary>
    public string modeSprite
    {
        get
        {
            string sp = string.Empty;
            // In SP mode a breath-type effect replaces the special icon, and breath in any other
            // mode gets no icon here. Modes other than SP and MAGIC give an empty string.
            if (mode == (int)MasterSkillModel.ModeType.SP)
            {
                sp = "skill_icon_special";
                if (isBreath())
                {
                    sp = "skill_icon_breath";
                }
            }
            else if (mode == (int)MasterSkillModel.ModeType.MAGIC)
            {
                sp = "skill_icon_magic";
            }
            return sp;
        }
    }
    /// <summary>
    /// 効果対象スプライト名を取得
    /// </summary>
    public string targetSprite
    {
        get
        {
            string sp = string.Empty;
            if (target == (int)TargetType.EnemySingle)
            {
                sp = "skill_icon_simple_2";
            }
            else if (target == (int)TargetType.PlayerSingle)
            {
                sp = "skill_icon_simple_1";
            }
            else if (target == (int)TargetType.EnemyAll)
            {
                sp = "skill_icon_plural_2";
            }
            else if (target == (int)TargetType.PlayerAll)
            {
                sp = "skill_icon_plural_1";
            }
            else if (target == (int)TargetType.Oneself)
            {
                sp = "skill_icon_simple";
            }
            else if (target == (int)TargetType.EnemyRandom)
            {
                // All three random target types share the same icon.
                sp = "skill_icon_random";
            }
            else if (target == (int)TargetType.PlayerRandom)
            {
                sp = "skill_icon_random";
            }
            else if (target == (int)TargetType.AllRandom)
            {
                sp = "skill_icon_random";
            }
            // Targets outside 1 to 8 give an empty string.
            return sp;
        }
    }

    /// <summary>
    /// 範囲スプライト名を取得(範囲を参照する場合はスキル単体の方が良い)
    /// </summary>
    public string rangeSprite
    {
        get
        {
            string sp = string.Empty;
            // Single, self and the two one-sided random targets show no range icon. EnemyAll,
            // PlayerAll, AllRandom and any unlisted number, including 0, get the all-range icon.
            if ((target == (int)TargetType.EnemySingle) ||
                (target == (int)TargetType.PlayerSingle) ||
                (target == (int)TargetType.Oneself) ||
                (target == (int)TargetType.EnemyRandom) ||
                (target == (int)TargetType.PlayerRandom))
            {

            }
            else
            {
                sp = "battle_icon_skillall";
            }

            return sp;
        }
    }

    /// <summary>
    /// スキル詳細
    /// </summary>
    public string detail
    {
        get { return jsonObject.GetString("detail"); }
    }
    public int hit
    {
        get { return jsonObject.GetInt("hit"); }
    }
    public int critical
    {
        get { return jsonObject.GetInt("critical"); }
    }
    /// <summary>
    /// 攻撃回数
    /// </summary>
    public int count
    {
        get { return jsonObject.GetInt("count"); }
    }
    /// <summary>
    /// 攻撃回数に応じた1回あたりの攻撃倍率
    /// </summary>
    public float countAttackRate
    {
        get
        {
            // One hit keeps the full rate.
            if (count == 1)
            {
                return 1f;
            }
            if (count > 1)
            {
                // The total is 110% for two hits plus 5% per extra hit, split evenly. Count 2
                // gives 110 / 2 / 100 = 0.55 per hit, and count 3 gives 115 / 3 / 100 ≈ 0.383.
                return (110f + 5f * (count - 2)) / count / 100f;
            }
            // Zero or negative counts give 0.
            return 0f;
        }
    }
    public int priority
    {
        get { return jsonObject.GetInt("priority"); }
    }
    public int animationId
    {
        get { return jsonObject.GetInt("animation_id"); }
    }
    public int type
    {
        get { return jsonObject.GetInt("type"); }
    }
    public int mode
    {
        get { return jsonObject.GetInt("mode"); }
    }
    public int target
    {
        get { return jsonObject.GetInt("target"); }
    }

    /// <summary>
    /// 追加効果ステータス
    /// </summary>
    public List<MasterEffectStatusModel> addEffect
    {
        get
        {
            // Filled on first access from the status rows loaded at that time. A later
            // MasterEffectStatusModel.Set does not refresh this instance's list.
            if (_addEffect == null)
            {
                _addEffect = MasterEffectStatusModel.GetEffects(id);
            }
            return _addEffect;
        }
    }

    /// <summary>
    /// スキル対象が敵全体かどうか
    /// </summary>
    public bool IsTargetAll()
    {
        // AllRandom is not counted as all-target here, though rangeSprite shows it with the
        // all-range icon.
        return ((target == (int)TargetType.EnemyAll) || (target == (int)TargetType.PlayerAll));
    }
    /// <summary>
    /// スキルの対象が味方or敵単体かどうか
    /// </summary>
    public bool IsTargetSingle()
    {
        if ((target == (int)TargetType.EnemySingle) || (target == (int)TargetType.PlayerSingle))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// スキルの対象が敵かどうか
    /// </summary>
    public bool IsTargetEnemy()
    {
        // AllRandom and EnemyRandom count as targeting enemies.
        if ((target == (int)TargetType.EnemySingle) || (target == (int)TargetType.EnemyAll) || (target == (int)TargetType.EnemyRandom) || (target == (int)TargetType.AllRandom))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// スキルの対象が敵全体かどうか
    /// </summary>
    public bool IsTargetEnemyAll()
    {
        return (target == (int)TargetType.EnemyAll);
    }
    /// <summary>
    /// スキルの対象が敵の単体攻撃かどうか
    /// </summary>
    public bool IsTargetEnemySingle()
    {
        return (target == (int)TargetType.EnemySingle);
    }

    /// <summary>
    /// パッシブスキルかどうか
    /// </summary>
    /// <returns><c>true</c>, if passive was ised, <c>false</c> otherwise.</returns>
    public bool isPassive()
    {
        return (mode == (int)MasterSkillModel.ModeType.PASSIVE);
    }

    /// <summary>
    /// バトルスキルかどうか
    /// </summary>
    public bool isBattle()
    {
        // Passive effects are excluded; only SP and MAGIC modes count as battle skills.
        return (mode == (int)MasterSkillModel.ModeType.SP) || (mode == (int)MasterSkillModel.ModeType.MAGIC);
    }

    /// <summary>
    /// 回復かどうか
    /// </summary>
    public bool isHeal()
    {
        return ((type == (int)MasterSkillModel.TypeType.HP_HEAL) || (type == (int)MasterSkillModel.TypeType.ATTACK_HEAL) ||
            (type == (int)MasterSkillModel.TypeType.HP_HEAL_SP) || (type == (int)MasterSkillModel.TypeType.KILL_HEAL) ||
            (type == (int)MasterSkillModel.TypeType.KILL_HEAL_LIMIT));
    }

    /// <summary>
    /// 攻撃かどうか
    /// </summary>
    public bool isAttack()
    {
        // Compared as raw type numbers rather than through MasterSkillModel.TypeType.
        return ((type == 1) || (type == 2) || 
                (type == 3) || (type == 4) ||
                 (type == 10) || (type == 11));
    }
    /// <summary>
    /// 魔法かどうか
    /// </summary>
    public bool isMagic()
    {
        return (type == (int)MasterSkillModel.TypeType.MAGIC);
    }
    /// <summary>
    /// ブレス・ドレインかどうか
    /// </summary>
    public bool isBreath()
    {
        return type == (int)MasterSkillModel.TypeType.BREATH;
    }
    /// <summary>
    /// リーダースキルか判定
    /// </summary>
    public bool IsLeaderSkill()
    {
        // Returns false for every effect.
        return false;
    }

    /// <summary>
    /// 投稿されたアニメーションAtlasデータを事前に保持しておく
    /// </summary>
    public void PreLoadAtlas()
    {
        // アニメを取得
        int animId = animationId;
        MasterAnimationModel ma = MasterAnimationModel.Find(x => x.id == animId);
        // Without a matching animation there is nothing to preload.
        if (ma == null) { return; }

        // アニメを取得
        if (ma == null) { return; }
        // OLD animations keep their events in animActions; every other mode uses the
        // MasterAnimationEventModel list.
        if (ma.mode == MasterAnimationModel.AnimType.OLD)
        {
            List<MasterAnimationModel.AnimEvent> tempEvent = ma.animActions;
            foreach (MasterAnimationModel.AnimEvent ae in tempEvent)
            {
                // Only ExecuteEffect events are touched. Reading uiAtlas is the whole step, since
                // the local holding it is not used afterwards.
                if (ae.action == "ExecuteEffect")
                {
                    //エフェクトの場合は事前にAtlasを保持しておく
                    UIAtlas ui = ae.uiAtlas;
                }
            }
        }
        else
        {
            List<MasterAnimationEventModel> tempEvent = ma.masterAnimationEvent;
            foreach (MasterAnimationEventModel ae in tempEvent)
            {
                // Does the same for the newer event list, reading effectObject instead of an
                // atlas.
                if (ae.action == "ExecuteEffect")
                {
                    //エフェクトの場合は事前にAtlasを保持しておく
                    GameObject go = ae.effectObject;
                }
            }
        }
    }
}
