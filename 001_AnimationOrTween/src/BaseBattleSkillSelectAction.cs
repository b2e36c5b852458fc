/*
 * Sets up one battle command button as a normal attack, a skill or an item, and wires its tap and
 * long-press actions. Create and CreateForPage build the "Battle/SkillSelect" parts and attach
 * this component, then an UpdateFor method fills in sprites and labels. SetPositionX places the
 * button in a row and moves the scroll's "EndPos" marker half a width past it. SetButtonCallBack
 * stores the unit that a later tap hands to BattleAction.ActionSelectList.
 */
using UnityEngine;
    
public class BaseBattleSkillSelectAction : CommonSkillButtonAction
{
    /// <summary>
    /// 戦闘ユニット
    /// </summary>
    protected GameBattleUnit battleUnit;
    /// <summary>
    /// 戦闘時Call用スキル
    /// </summary>
    protected GameSkillModel battleSkill;

    public static GameObject Create(GameObject parent)
    {
        // Create forces the Y position to zero, while CreateForPage parents to the command window
        // and keeps the prefab's position.
        GameObject obj = GameView.CreateParts("Battle/SkillSelect", parent);
        obj.SetPositionY(0f);
        obj.AddComponentSafe<BaseBattleSkillSelectAction>();

        return obj;
    }

    public static GameObject CreateForPage()
    {
        GameObject obj = GameView.CreateParts("Battle/SkillSelect", BattleAction.Instance.CommandWindow);
        obj.AddComponentSafe<BaseBattleSkillSelectAction>();

        return obj;
    }

    public int width
    {
        get
        {
            // Adds 10 pixels of spacing to the sprite width, so a 100-pixel sprite gives a step of
            // 110.
            int width = ButtonSprite.width + 10;
            return width;
        }
    }

    GameObject _sp5Effect;
    GameObject Sp5Effect
    {
        get
        {
            // The lookup is cached only once the child is found, so a button without "Sp5Eff"
            // searches again on each access and stays null.
            if (_sp5Effect == null)
            {
                _sp5Effect = gameObject.FindChild("Sp5Eff");
            }
            return _sp5Effect;
        }
    }
    /// <summary>
    /// Set only by SetButtonCallBack and passed on tap, apart from the battleUnit field that the
    /// UpdateFor methods set.
    /// </summary>
    GameBattleUnit _battleUnit;

    public void UpdateForSkill(GameBattleUnit unit)
    {
        battleUnit = unit;

        GameView.UpdateAllSprite(gameObject, "battle_skill_red_btn");
        NameLabal.text = "通常攻撃";

        ElementSprite.gameObject.SetActive(false);
        TypeSprite.gameObject.SetActive(true);

        TypeSprite.spriteName = "skill_icon_special";
        SpObject.SetActive(false);
        TargetSprite.spriteName = "skill_icon_simple_2";

        SpBgObject.SetActive(false);
        SpMaxEffect.gameObject.SetActive(false);
        SpObject.SetActive(false);
    }

    public virtual void UpdateForSkill(GameBattleUnit unit, GameSkillModel gameSkill)
    {
        battleUnit = unit;
        battleSkill = gameSkill;

        GameView.UpdateAllSprite(gameObject, gameSkill.masterSkill.frameSprite);

        // The element icon is hidden only for element value 1.
        ElementSprite.gameObject.SetActive(gameSkill.masterSkill.element != 1);
        ElementSprite.spriteName = gameSkill.masterSkill.zokuzeiSprite;
        TypeSprite.spriteName = gameSkill.masterSkill.battleEffect.modeSprite;
        TargetSprite.spriteName = gameSkill.masterSkill.battleEffect.targetSprite;
        NameLabal.text = gameSkill.masterSkill.ButtonName;

        UpdateForSkillColorAndSp(unit, gameSkill);
    }

    public void UpdateForSkillColorAndSp(GameBattleUnit unit, GameSkillModel gameSkill)
    {
        SetSpConsume(gameSkill, unit, true);
        FrameObject.GetComponent<UISprite>().color = Color.white;
        // The SkillOff overlay shows when the skill can't be used or the unit is dead; a usable
        // skill turns the SP5 effect on only if it consumes max SP.
        if (gameSkill.IsEnableUsedSkill() && unit.isAlive)
        {
            SkillOff.SetActive(false);
            if (gameSkill.masterSkill.IsConsumeSpMaxSkill)
            {
                SetActiveSp5Effect(true);
            }
        }
        else
        {
            SetActiveSp5Effect(false);
            SkillOff.SetActive(true);
        }
    }

    public void UpdateForItem(GameItemModel item)
    {
        GameView.UpdateAllSprite(gameObject, item.masterItem.frameSprite);
        NameLabal.text = item.masterItem.ButtonName;

        ElementSprite.gameObject.SetActive(false);
        TypeSprite.gameObject.SetActive(false);
        MpConsumeLabel.gameObject.SetActive(true);
        // Shows the item count over the dungeon's item_mode value, such as "2/3".
        MpConsumeLabel.text = string.Format("{0}/{1}", item.count, BaseGameBattle.masterDungeon.item_mode);
        TargetSprite.spriteName = item.masterItem.battleEffect.targetSprite;
        SpObject.SetActive(false);
        SpBgObject.SetActive(false);
        SpMaxEffect.gameObject.SetActive(false);
        SpObject.SetActive(false);
        SelectObj.SetActive(false);
    }

    public void SetPositionX(int line)
    {
        int x = width * (line - 2);
        gameObject.SetPositionX(x);
        BattleAction.Instance.SelectScroll.FindChild("EndPos").SetPositionX(x + width / 2);
    }

    public void SetPositionX(int line, int startPos)
    {
        int x = startPos + width * line;
        gameObject.SetPositionX(x);
        BattleAction.Instance.SelectScroll.FindChild("EndPos").SetPositionX(x + width / 2);
    }

    public void SetActiveSelect(bool active)
    {
        SelectObj.SetActive(active);
    }

    private void SetActiveSp5Effect(bool active)
    {
        if (Sp5Effect != null)
        {
            Sp5Effect.SetActive(active);
        }
    }

    public virtual void SetButtonCallBack(object param, object paramLong, GameBattleUnit unit = null)
    {
        _battleUnit = unit;
        // A tap hands param to ActionSelctList, while a long press hands paramLong to
        // BattleAction's long-press list.
        GameView.UpdateButtonAction(gameObject, ActionSelctList, param, 0);
        GameView.UpdateLongButtonAction(gameObject, BattleAction.Instance.ActionSelectLongList, paramLong, 0);
    }

    void ActionSelctList(object param)
    {
        if (BattleAction.Instance.ActionSelectList(param, _battleUnit))
        {
            SoundManager.Instance.PlaySE(1);
            // This is an exact type match, so only a GameItemModel itself shows the selection mark
            // and any other parameter plays the SP max effect.
            if (typeof(GameItemModel) == param.GetType())
            {
                SelectObj.SetActive(true);
            }
            else
            {
                SpMaxEffect.gameObject.SetActive(true);
                SpMaxEffect.Play();
            }
            
        }
    }
}
