/*
 * A generic message window whose title and body come from Create's arguments. Create uses
 * GameView.CreateUIPanel at depth -1 and configures the component only if it was found; otherwise
 * the bare panel is still returned.
 */
using UnityEngine;

public class CommonMessageAction : CommonWindowAction
{
    protected string titleText = string.Empty;

    protected string detailText = string.Empty;

    public static GameObject Create(string title, string detail)
    {
        GameObject obj = GameView.CreateUIPanel<CommonMessageAction>("Window/Warning", GameCore.instance.Main, -1);
        CommonMessageAction action = obj.GetComponent<CommonMessageAction>();

        if (action != null)
        {
            // The texts are assigned before Init and PlayWindow run, because the title and detail
            // getters read these fields.
            action.titleText = title;
            action.detailText = detail;
            action.Init();
            action.PlayWindow();
        }

        return obj;
    }

    /// <summary>
    /// Every message window calls SingleMode after the base setup.
    /// </summary>
    public override void Init()
    {
        base.Init();
        SingleMode();
    }

    protected override string title
    {
        get { return titleText; }
    }

    protected override string detail
    {
        get { return detailText; }
    }

    protected override string buttonTextNG { get { return "閉じる"; } }

}
