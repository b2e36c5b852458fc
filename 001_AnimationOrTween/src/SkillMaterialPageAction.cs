/*
 * Shows the unit list for choosing the material unit whose skill the base unit will inherit.
 * Create replaces GameValue.selectList but keeps GameValue.selectUserUnitId, which the units
 * property needs in order to filter by the base unit's element. Tapping a unit with isSkillExtend
 * stores it as GameValue.selectMaterial and starts the SkillController ExtendInfo step. Other
 * units ignore a tap, and a long press opens the unit detail.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMaterialPageAction : UnitPageCommonAction
{
    public static GameObject Create(GameObject parent, int depth)
    {
        var obj = GameView.CreateUIPanel<SkillMaterialPageAction>("Unit/UnitPage", parent);
        var action = obj.GetComponent<SkillMaterialPageAction>();
        GameValue.selectList = new List<int>();
        action.UpdateUI();
        return obj;
    }

    protected override string detail { get { return "継承させたいスキルを持つユニットを選択してください。\nスキルを習得させたいユニットと\n同属性のユニットのみ選択できます。\n※素材として選択したユニットはスキル継承後、失われます。"; } }

    protected override string prefix { get { return "skill_maretial_unit"; } }

    public void UpdateUI()
    {
        Party.SetActive(false);
        UpdateDetailWindow();
        UpdateNowPageList();
        InitPage();
        InitDepth();
    }

    public override GameObject CreateData(int id, int index)
    {
        var obj = SkillMaterialDollAction.Create(GetUnitPanel(index), id, 0, 0);
        obj.name = "Unit" + index;
        return obj;
    }

    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<SkillMaterialDollAction>().Load(id);
    }

    public override void ActionUnitSelect(object param)
    {
        var userUnit = param as UserUnitModel;
        // Units without isSkillExtend cannot be chosen; the tap is ignored without any message.
        if (userUnit.isSkillExtend)
        {
            GameValue.selectMaterial = userUnit.id;
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().ExtendInfo());
        }
    }
    public override void ActionUnitSelectLong(object param)
    {
        var userUnit = param as UserUnitModel;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail2(userUnit));
    }

    protected override List<UserUnitModel> units
    {
        get
        {
            var list = UserUnitModel.GetAllUnits();
            // Only units with the same element as the base unit are listed, matching the
            // restriction in the page's detail text.
            int element = UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId).element;
            list = list.FindAll(x => x.element == element);
            return list;
        }
    }

    public override string GetTitleName() { return "スキル継承　素材選択"; }
    public override string GetBackContollerName() { return "Skill"; }
    public override string GetBackMethodName() { return "Base"; }
}
