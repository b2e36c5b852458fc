/*
 * A unit page for picking the compose base unit. Create builds the page panel from
 * "Unit/UnitPage", resets the shared selection (no selected unit id, empty selection list) and
 * refreshes it. Each list entry is a ComposeBaseDollAction. Choosing a unit stores its id and
 * starts ComposeController.Info, but only for units whose isFusion is set. The back target is the
 * "Unit" controller's "Top" method.
 */
using UnityEngine;
using System.Collections.Generic;


public class ComposeBasePageAction : UnitPageCommonAction
{

    public static GameObject Create(GameObject parent, int depth)
    {
        var obj = GameView.CreateUIPanel<ComposeBasePageAction>("Unit/UnitPage", parent, depth);
        var act = obj.GetComponent<ComposeBasePageAction>();
        act.InitDepth();

        // -1 marks that no base unit is selected yet.
        GameValue.selectUserUnitId = -1;
        GameValue.selectList = new List<int>();
        act.UpdateUI();

        return obj;
    }

    protected override string prefix
    {
        get
        {
            return "compose_base_unit";
        } 
    }
    protected override string detail
    {
        get
        {
            return "強化したいユニットを選択してください。\n素材ユニットの一部経験値と\nステータスのプラス値を引き継げます。\n※素材として選択したユニットは強化後、失われます。";
        }
    }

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
        // Started on GameCore.instance, so the coroutine is owned by that object rather than by
        // this page.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().TutorialFarst());
    }
    public override GameObject CreateData(int id, int index)
    {
        var obj = ComposeBaseDollAction.Create(GetUnitPanel(index), id, 0, 0);
        // Entries are named by list index; for example, index 3 gives "Unit3".
        obj.name = "Unit" + index;

        return obj;
    }
    public override void LoadData(GameObject obj, int id)
    {
        obj.GetComponent<ComposeBaseDollAction>().Load(id);
    }

    // unit detail
    public override void ActionUnitSelect(System.Object param)
    {
        UserUnitModel userUnit = param as UserUnitModel;
        // Units without isFusion are ignored silently, and the selection is left unchanged.
        if (!userUnit.isFusion)
        {
            return;
        }
        GameValue.selectUserUnitId = userUnit.id;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
    }

    public override string GetTitleName()
    {
        return "強化 ベース選択";
    }
    public override string GetBackContollerName()
    {
        return "Unit";
    }
    public override string GetBackMethodName()
    {
        return "Top";
    }
}
