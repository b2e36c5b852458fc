/*
 * The raid-battle version of the dungeon confirm window: it reuses DungeonConfirmAction and
 * replaces the body text, the OK label and the OK action. Create calls Setting after Init and
 * before UpdateUI, storing a mode and a payload. ActionOK casts the payload according to mode and
 * passes it to BattleUnionController.Execute.
 */
using UnityEngine;

public class CoopConfirmAction : DungeonConfirmAction
{
    /// <summary>
    /// The payload's runtime type must match mode: CoopMasterEventModel for 1, CoopGameHelpModel
    /// for 2 and CoopGameHistoryModel for 3, or the cast in ActionOK throws.
    /// </summary>
    public object obj;
    public int mode;

    public static GameObject Create(GameObject parent, int mode, object obj, int depth)
    {
        GameObject panel = GameView.CreatePanel("Window/DungeonConfirm", parent, depth);
        panel.AddComponent<CoopConfirmAction>();
        panel.GetComponent<CoopConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        panel.GetComponent<CoopConfirmAction>().Init();
        panel.GetComponent<CoopConfirmAction>().Setting(mode, obj);
        panel.GetComponent<CoopConfirmAction>().UpdateUI();
        panel.GetComponent<CoopConfirmAction>().PlayWindow();
        return panel;
    }

    public void Setting(int mode, object obj)
    {
        this.mode = mode;
        this.obj = obj;
    }

    protected override string detail
    {
        get
        {
            // This is the same party check as in ActionOK, so the red warning shows in exactly the
            // cases where OK does nothing. The base UpdateUI routes party changes to
            // SetDetailText, which reads this override.
            if (UserPartyModel.GetNowSelect() == null) return "[FF0000]パーティが有効ではありません！[-]";
            if (!UserPartyModel.GetNowSelect().CheckParty()) return "[FF0000]パーティが有効ではありません！[-]";
            return "レイドバトルに挑戦しますか？";
        }
    }

    /// <summary>
    /// This override replaces the base label, so no AP shortfall line is appended for raid battles.
    /// </summary>
    protected override string buttonTextOK
    {
        get
        {
            string text = "はい";
            return text;
        }
    }

    public override void ActionOK()
    {
        // Without a valid party, OK returns early and the window stays open.
        if (UserPartyModel.GetNowSelect() == null) return;
        if (!UserPartyModel.GetNowSelect().CheckParty()) return;
 
        if (mode == 1)
	    {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().Execute((CoopMasterEventModel)obj));
        }

        if (mode == 2)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().Execute((CoopGameHelpModel)obj));
        }

        if (mode == 3)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().Execute((CoopGameHistoryModel)obj));
        }

        // For a mode other than 1 to 3 nothing is started, but the window is still destroyed.
        Destroy(gameObject);
    }
}
