/*
 * Attaches a skill button component to the Battle/SkillSelect part and fills it from a
 * GameSkillModel or a MasterSkillModel. Generate builds a new part and places it in a three-column
 * grid by its line number. The SetUIData overloads reuse an existing object, and only the one
 * taking a parent also positions it. The MasterSkillModel overload skips Setting, so skill and
 * line keep their previous values.
 */
using UnityEngine;

public class SkillDetailAction : CommonSkillButtonAction
{
    private GameSkillModel skill = null;

    public static GameObject Generate(GameObject parent, GameSkillModel skill, int line)
    {
        var obj = GameView.CreateParts("Battle/SkillSelect", parent);
        var action = CustomGameObject.AddComponentSafe<SkillDetailAction>(obj);
        action.Setting(skill, line);
        action.UpdateUI();
        return obj;
    }

    public static GameObject SetUIData(GameObject obj, GameObject parent, GameSkillModel skill, int line = 0)
    {
        var action = CustomGameObject.AddComponentSafe<SkillDetailAction>(obj);
        action.Setting(skill, line);
        action.UpdateUI();
        return obj;
    }

    public static GameObject SetUIData(GameObject obj, GameSkillModel skill, int line = 0)
    {
        var action = CustomGameObject.AddComponentSafe<SkillDetailAction>(obj);
        action.Setting(skill, line);
        action.SetSkillInfoNormal(skill);
        return obj;
    }

    public static GameObject SetUIData(GameObject obj, MasterSkillModel masterSkill, int line = 0)
    {
        var action = CustomGameObject.AddComponentSafe<SkillDetailAction>(obj);
        action.SetSkillInfoNormal(masterSkill);
        return obj;
    }

    public void Setting(GameSkillModel skill, int line)
    {
        this.skill = skill;
        this.line = line;
    }

    override public int startPos { get { return 20; } }
    /// <summary>
    /// Uses integer division. When baseHeight equals gameHeight, this subtracts 330 from the base
    /// end position; a height difference of 100 subtracts 380.
    /// </summary>
    override public int endPos { get { return base.endPos - (660 + (GameValue.baseHeight - GameValue.gameHeight)) / 2; } }
    override public int topHideY { get { return 768; } }

    public void UpdateUI()
    {
        CustomGameObject.SetPositionX(base.gameObject, -195.0f + (line % 3) * 195);
        CustomGameObject.SetPositionY(base.gameObject, startPos - (line / 3) * (height + 10));
        SetSkillInfoNormal(skill);
    }

    public void Action()
    {
    }
}
