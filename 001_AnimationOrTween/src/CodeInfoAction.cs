/*
 * Lets the user type a campaign code and hands it to CodeController. Create runs Init, UpdateUI
 * and PlayWindow in that order, and UpdateUI binds the "Button" child to ActionUpdate.
 */
using UnityEngine;

public class CodeInfoAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        GameObject obj = GameView.CreatePanel("Window/CodeWindow", GameCore.instance.Main, depth);
        obj.AddComponent<CodeInfoAction>();
        obj.GetComponent<CodeInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<CodeInfoAction>().Init();
        obj.GetComponent<CodeInfoAction>().UpdateUI();
        obj.GetComponent<CodeInfoAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "キャンペーンコード入力"; }
    }

    protected override string detail
    {
        get { return string.Empty; }
    }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void UpdateUI()
    {
        SingleMode();
        // The trailing 1 is passed unchanged to GameView.UpdateButtonAction together with the
        // callback.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), ActionUpdate, 1);
    }

    public void ActionUpdate()
    {
        // The input value is read at click time. The coroutine is hosted on GameCore.instance and
        // the window is not destroyed here, so it stays open while the code is processed.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CodeController>().Execute(CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value));
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
