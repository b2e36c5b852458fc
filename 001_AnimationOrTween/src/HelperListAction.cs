/*
 * Builds the helper selection screen from the shared list prefab, with one HelperButtonAction per
 * entry of GameUnitModel.GetHelpers(), named "List" plus the index. Create fills the list at once
 * through UpdateListUI, while UpdateListAsync builds the same buttons one at a time over several
 * frames for a caller to run as a coroutine. UpdateUI2 sets the title, back target, footer and
 * Help header button directly. The overridden getters return the same title, back target and
 * active header item.
 */
using System.Collections;
using UnityEngine;

public class HelperListAction : CommonUIAction
{
    public static GameObject Create(GameObject parent, int depth)
    {
        GameObject obj = GameView.CreateUIPanel<HelperListAction>("World/WorldList_New", parent, -1);
        HelperListAction action = obj.GetComponent<HelperListAction>();
        action.InitDepth();

        action.UpdateUI();

        return obj;
    }

    public void UpdateUI()
    {
        this.UpdateListUI();
        CustomGameObject.FindChild(BottomAnchor, "DetailWindow").SetActive(true);
        CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Label").GetComponent<UILabel>().text = "ユニットをタップすると、\nユニットの情報を見ることができます。";
    }

    public void UpdateUI2()
    {
        SettingTitle("助っ人選択");
        UpdateBackButton("World", "Dungeon");
        UpdateFooter();

        //Helpをアクティブ
        CustomGameObject.FindChild(Header, "Help").SetActive(true);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Header, "Help"), new GameCore.Callback(this.Action), 1);
        CustomGameObject.FindChild(BottomAnchor, "DetailWindow").SetActive(true);
        CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Label").GetComponent<UILabel>().text = "ユニットをタップすると、\nユニットの情報を見ることができます。";
    }

    public void Action()
    {
        // Stores -1, as HelperHeaderButton does, before moving to dungeon confirmation.
        GameValue.selectHelper = -1;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonConfirm());
    }

    public IEnumerator UpdateListAsync()
    {
        // Reads GetHelpers().Count afresh on every pass, including after each suspension.
        for (int i = 0; i < GameUnitModel.GetHelpers().Count; i++)
        {
            GameObject o = HelperButtonAction.GenerateForOrigin(Objects, i);
            o.name = "List" + i;
            // Waits for the button's staggered drawing to finish before moving EndPos and starting
            // the next button.
            yield return StartCoroutine(o.GetComponent<HelperButtonAction>().UpdateAsyncUI());
            // EndPos follows each new button, so it ends at the last one's endPos.
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), o.GetComponent<HelperButtonAction>().endPos);
            yield return null;
        }
    }

    private void UpdateListUI()
    {
        for (int i = 0; i < GameUnitModel.GetHelpers().Count; i++)
        {
            GameObject o = HelperButtonAction.Generate(Objects, i);
            o.name = "List" + i;
            CustomGameObject.SetPositionY(CustomGameObject.FindChild(ScrollPanel, "EndPos"), o.GetComponent<HelperButtonAction>().endPos);
        }

        UIPanel panel = this.ScrollPanel.GetComponent<UIPanel>();
        if (panel != null)
        {
            UIRect.AnchorPoint ap = panel.bottomAnchor;
            // Each call adds another 50 to the scroll panel's bottom anchor offset.
            ap.absolute = ap.absolute + 50;
            panel.bottomAnchor = ap;
        }
    }

    //DragScrollの調整
    private void UpdateBg()
    {
        CustomGameObject.FindChild(this.gameObject, "Bg1").GetComponent<UIDragScrollView>().scrollView = this.scrollView;
    }

    public override string GetTitleName()
    {
        return "助っ人選択";
    }

    public override string GetBackContollerName()
    {
        return "World";
    }

    public override string GetBackMethodName()
    {
        return "Dungeon";
    }

    public override string GetActiveTrueName()
    {
        return "Help";
    }
}
