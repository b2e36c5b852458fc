/*
 * Shows the unit list for choosing the base unit of a skill inheritance, the unit that will learn
 * a skill. Create clears the shared selection in GameValue before building the page. Picking a
 * unit stores its id in GameValue.selectUserUnitId and starts the SkillController Material step.
 * CreateData and LoadData supply a SkillBaseDollAction for each unit panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillBasePageAction : UnitPageCommonAction
{
    public static GameObject Create(GameObject parent, int depth)
    {
        var obj = GameView.CreateUIPanel<SkillBasePageAction>("Unit/UnitPage", parent);
        var action = obj.GetComponent<SkillBasePageAction>();
        // -1 means no base unit has been chosen yet. The selection list is replaced so that
        // choices from an earlier pass do not carry over.
        GameValue.selectUserUnitId = -1;
        GameValue.selectList = new List<int>();
        action.UpdateUI();
        return obj;
    }

    protected override string detail { get { return "新たなスキルを習得させたいユニットを\n選択してください。"; } }

    protected override string prefix { get { return "skill_base_unit"; } }

    public void UpdateUI()
    {
        Party.SetActive(false);
        UpdateDetailAndButtonWindow();
        UpdateNowPageList();
        InitPage();
        InitDepth();
    }

    public override void ActionDetailAndButtonWindow()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().TutorialFarst());
    }

    public override GameObject CreateData(int id, int index)
    {
        var obj = SkillBaseDollAction.Create(GetUnitPanel(index), id, 0, 0);
        obj.name = "Unit" + index;
        return obj;
    }

    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<SkillBaseDollAction>().Load(id);
    }

    public override void ActionUnitSelect(object param)
    {
        // param is expected to be a UserUnitModel. The id stored here is what the material page
        // and the confirmation screen look up as the base unit.
        var userUnit = param as UserUnitModel;
        GameValue.selectUserUnitId = userUnit.id;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().Material());
    }

    public override string GetTitleName() { return "スキル継承 ベース選択"; }
    public override string GetBackContollerName() { return "Unit"; }
    public override string GetBackMethodName() { return "Top"; }
}
