/*
 * Confirms entering the dungeon in GameValue.selectDungeon with the current party and the helper
 * in GameValue.selectHelper. UpdateUI builds the party status view and the helper button, fills
 * the Detail label, and registers SetDetailText as the party-change callback so the validity text
 * refreshes when the party changes. ActionOK proceeds only with a valid selected party, then
 * starts WorldController.Execute and closes. Subclasses override detail and the virtual UpdateUI.
 */
using UnityEngine;

public class DungeonConfirmAction : CommonWindowAction
{
    public static GameObject Create(GameObject parent, int depth)
    {
        GameObject panel = GameView.CreatePanel("Window/DungeonConfirm", parent, depth);
        DungeonConfirmAction action = CustomGameObject.AddComponentSafe<DungeonConfirmAction>(panel);
        action.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        action.Init();
        action.UpdateUI();
        action.PlayWindow();
        return panel;
    }

    /// <summary>
    /// This empty override means the base per-frame Update body does not run for this window.
    /// </summary>
    public override void Update()
    {

    }

    protected override string title
    {
        get { return "パーティ確認"; }
    }

    protected override string buttonTextOK
    {
        get
        {
            string text = "はい";
            int nowAp = UserModel.myUser.nowAp;
            // For example, nowAp 5 and apNum 8 give -3, so the label gets a second line showing 3
            // in cyan. With enough AP the label stays plain.
            int usedAp = nowAp - dungeon.apNum;
            if (usedAp < 0)
            {
                usedAp = Mathf.Abs(usedAp);
                text += "\n[00FFFF]活力石 x" + usedAp + "[-]";
            }
            return text;
        }
    }

    /// <summary>
    /// The dungeon is looked up again on every access, so it follows the current
    /// GameValue.selectDungeon; it is null if no id matches.
    /// </summary>
    protected MasterDungeonModel dungeon {
        get
        {
            return MasterDungeonModel.Find(x => x.id == GameValue.selectDungeon);
        }
    }

    protected override string detail
    {
        get
        {
            if (UserPartyModel.GetNowSelect() == null) return "[FF0000]パーティが有効ではありません！[-]";
            if (!UserPartyModel.GetNowSelect().CheckParty()) return "[FF0000]パーティが有効ではありません！[-]";

            // Condition type 8 with an item switches to the item-consumption prompt. The null
            // checks make any missing link fall back to the generic prompt.
            if (dungeon != null && dungeon.masterWorld != null && dungeon.masterWorld.conditionType == 8 && dungeon.masterItem != null)
            {
                return "[FFFF00]" + dungeon.masterItem.name + "[-]を消費して行きますか？";
            }
            return "ダンジョンへ行きますか？";
        }
    }

    private GameObject HelperPosObj
    {
        get
        {
            return CustomGameObject.FindChild(Window, "HelperPos");
        }
    }

    private GameObject StatusPosObj
    {
        get
        {
            return CustomGameObject.FindChild(Window, "StatusPos");
        }
    }

    public virtual void UpdateUI()
    {
        UnitPartyActionEx unitParty = UnitPartyActionEx.CreateDugeon(StatusPosObj);
        SetDetailText();
        // The helper button is positioned only if one was created.
        GameObject helper = HelperButtonAction.CreateForConfirm(HelperPosObj, GameValue.selectHelper);
        if (helper != null)
            CustomGameObject.SetPositionY(helper, 0);
        // GameValue.selectValue is reset to -1 each time this window's UI is built.
        GameValue.selectValue = -1;
        if (unitParty != null)
            unitParty.callbackPartyChange = SetDetailText;
    }

    public void SetDetailText()
    {
        CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
    }

    public override void ActionOK()
    {
        if (UserPartyModel.GetNowSelect() == null) return;
        if (!UserPartyModel.GetNowSelect().CheckParty()) return;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().Execute());
        Destroy(gameObject);
    }

    public void UpdateHelperInfo(bool active)
    {
        GameObject obj = CustomGameObject.FindChild(Window, "HelperInfo");
        if (obj == null) return;
        obj.SetActive(active);
    }

    /// <summary>
    /// Shows or hides RankInfo and writes text into its Text02 label; the default empty text clears
    /// that label.
    /// </summary>
    public void UpdateRankInfo(bool active, string text = "")
    {
        GameObject obj = CustomGameObject.FindChild(Window, "RankInfo");
        if (obj == null) return;
        obj.SetActive(active);

        UILabel label = CustomGameObject.FindComponent<UILabel>(obj, "Text02");
        if (label != null)
        {
            label.text = text;
        }
    }
}
