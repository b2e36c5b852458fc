/*
 * Shows a skill-name speech balloon for a battle unit and destroys it when its end tween finishes.
 * CreateCenter and Create load a prefab, attach this component and call Play. CreateCenter first
 * goes through CheckPlaySkillBalloon, which keeps one centre balloon at a time in the static
 * field. Play hooks TweenEnd onto the end tween, and TweenEnd sets the flag read by IsPlayEnd.
 */
using UnityEngine;

/// <summary>
/// 敵・味方がスキル発動する時のフキダシ演出
/// </summary>
public class BattleSkillBalloon : MonoBehaviour
{
    /// <summary>
    /// Most recent centre balloon, shared by all instances and used only by CheckPlaySkillBalloon;
    /// once Unity has destroyed it, the overloaded null comparison treats the slot as empty.
    /// </summary>
    private static BattleSkillBalloon playBattleSkillBalloon = null;

    [SerializeField]
    private UILabel nameLabel = null;

    [SerializeField]
    private UITweener endTween = null;
    private bool isPlayEnd = false;

    [SerializeField]
    private GameObject _noUseSkill;

    [SerializeField]
    private UISprite _bgSprite;

    private GameBattleUnit _attacker;

    /// <summary>
    /// バトル画面中央のスキル名表示
    /// </summary>
    public static BattleSkillBalloon CreateCenter(GameObject parent, string skillName, bool isUsedSkill, GameBattleUnit attacker)
    {
        if (parent == null)
        {
            return null;
        }
        GameObject obj = GameView.CreateParts("Battle/SkillBalloonCenter", parent);
        BattleSkillBalloon bgAct = CustomGameObject.AddComponentSafe<BattleSkillBalloon>(obj);
        bgAct._attacker = attacker;
        // Enemy attackers get the second balloon background; player or null attackers keep the
        // prefab's sprite.
        if (attacker != null && attacker.isEnemy)
        {
            bgAct.BgSprite.spriteName = "battle_balloon_bg_02";
        }

        // A rejected balloon is destroyed at once, so callers get null both for a missing parent
        // and for a repeated skill.
        if (!bgAct.CheckPlaySkillBalloon(bgAct, skillName))
        {
            bgAct.TweenEnd();
            return null;
        }

        bgAct.Play(skillName, Color.white, isUsedSkill);
        return bgAct;
    }

    public static BattleSkillBalloon Create(GameObject parent, GameBattleUnit unit, string skillName, bool isUsedSkill, UISprite sprite = null)
    {
        if (unit == null || parent == null)
        {
            return null;
        }

        GameObject obj = GameView.CreateParts("Battle/SkillBalloon", parent);
        BattleSkillBalloon bgAct = CustomGameObject.AddComponentSafe<BattleSkillBalloon>(obj);

        if (sprite != null)
        {
            // Lifts the balloon by the unit sprite's height so it sits above the unit.
            CustomGameObject.SetPositionY(bgAct.gameObject, sprite.height);
        }

        bgAct.Play(skillName, Color.white, isUsedSkill);
        return bgAct;
    }

    public void Play(string skillName, UnityEngine.Color color, bool isUseSkill)
    {
        this.isPlayEnd = false;
        this.gameObject.SetActive(true);
        if (this.NameLabel != null)
        {
            this.NameLabel.text = skillName;
        }

        this.NoUseSkill.SetActive(!isUseSkill);

        if (this.endTween != null)
        {
            // The balloon stays until the tween reports completion; with no end tween it is
            // destroyed immediately.
            this.endTween.AddOnFinished(this.TweenEnd);
        }
        else
        {
            this.TweenEnd();
            Debug.Log("終了タイミングわからないので強制終了");
        }

    }

    public void TweenEnd()
    {
        this.isPlayEnd = true;
        Destroy(this.gameObject);
    }

    public bool IsPlayEnd()
    {
        return this.isPlayEnd;
    }

    private UILabel NameLabel { get { return this.nameLabel; } }
    private GameObject NoUseSkill { get { return this._noUseSkill; } }
    private UISprite BgSprite { get { return this._bgSprite; } }

    private bool CheckPlaySkillBalloon(BattleSkillBalloon act, string skillName)
    {
        if (BattleSkillBalloon.playBattleSkillBalloon == null)
        {
            BattleSkillBalloon.playBattleSkillBalloon = act;
        }
        else
        {
            //　フキダシのスキル名と使用ユニットが前と同じだった場合は、処理しない
            if (BattleSkillBalloon.playBattleSkillBalloon.NameLabel.text == skillName
                && BattleSkillBalloon.playBattleSkillBalloon._attacker == act._attacker)
            {
                return false;
            }else
            {
                BattleSkillBalloon.playBattleSkillBalloon.TweenEnd();
                BattleSkillBalloon.playBattleSkillBalloon = act;
            }
        }

        return true;
    }
}
