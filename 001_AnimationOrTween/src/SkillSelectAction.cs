/*
 * Places a Battle/SkillSelect part for a MasterSkillModel in a three-column grid. It uses the same
 * layout as SkillDetailAction, but starts at y 150.
 */
using UnityEngine;

public class SkillSelectAction : CommonSkillButtonAction
{
    private MasterSkillModel skill = null;

    public static GameObject Generate(GameObject parent, MasterSkillModel skill, int line)
    {
        var obj = GameView.CreateParts("Battle/SkillSelect", parent);
        obj.AddComponent<SkillSelectAction>();
        obj.GetComponent<SkillSelectAction>().Setting(skill, line);
        obj.GetComponent<SkillSelectAction>().UpdateUI();
        return obj;
    }

    public void Setting(MasterSkillModel skill, int line)
    {
        this.skill = skill;
        this.line = line;
    }

    override public int startPos { get { return 150; } }
    override public int endPos { get { return base.endPos - 100; } }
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
