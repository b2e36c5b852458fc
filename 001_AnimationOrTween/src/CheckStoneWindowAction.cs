/*
 * Shows a read-only window with the user's paid and free stone counts, taken from
 * UserModel.myUser. Create builds the panel and attaches this component. It sets the inner panel
 * one depth above the outer one, then runs Init, UpdateUI and PlayWindow in that order, so
 * UpdateUI reads children of Window after Init has run.
 */
using UnityEngine;

public class CheckStoneWindowAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
	    GameObject obj = GameView.CreatePanel("Window/CheckStoneWarning", GameCore.instance.Main, depth);
        obj.AddComponent<CheckStoneWindowAction>();
        // The main panel gets depth + 1 so it draws above the panel created at depth.
        obj.GetComponent<CheckStoneWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<CheckStoneWindowAction>().Init();
        obj.GetComponent<CheckStoneWindowAction>().UpdateUI();
        obj.GetComponent<CheckStoneWindowAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "魔王石確認"; }
    }

    protected override string detail
    {
        get
        {
            return "[FFFF00]※購入いただいた未使用魔王石数をご確認いただけます。\n※購入分を除く魔王石はボーナス魔王石として表示します。\n※魔王石購入時のボーナス分はボーナス魔王石として表示します。\n※魔王石の使用時にはボーナス魔王石から消費されます。";
        }
    }

    /// <summary>
    /// An empty OK label is returned, while the NG label carries the close text.
    /// </summary>
    protected override string buttonTextOK { get { return string.Empty; } }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void UpdateUI()
    {
        // The coin counts are read once, when UpdateUI runs, so the labels do not follow later
        // changes to the user's coins.
        CustomGameObject.FindChild(Window, "Stone1Value").GetComponent<UILabel>().text = UserModel.myUser.gamePayCoin + "個";
        CustomGameObject.FindChild(Window, "Stone2Value").GetComponent<UILabel>().text = UserModel.myUser.gameFreeCoin + "個";
        SingleMode();
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
