/*
 * Collects two inputs for a transfer from the other title named in the window title and passes
 * them to CrossQuestController.Execute. Create uses the CqWindow prefab and runs Init, UpdateUI
 * and PlayWindow; UpdateUI binds the "Button" child to ActionUpdate.
 */
using UnityEngine;

public class ConvertCqInfoAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        GameObject obj = GameView.CreatePanel("Window/CqWindow", GameCore.instance.Main, depth);
        obj.AddComponent<ConvertCqInfoAction>();
        obj.GetComponent<ConvertCqInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<ConvertCqInfoAction>().Init();
        obj.GetComponent<ConvertCqInfoAction>().UpdateUI();
        obj.GetComponent<ConvertCqInfoAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "クロスモンスターズからの引き継ぎ"; }
    }

    protected override string detail
    {
        get { return string.Empty; }
    }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void UpdateUI()
    {
        SingleMode();
        // Unlike ConvertAction, the prefab's own button label is kept.
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), ActionUpdate, 1);
    }

    public void ActionUpdate()
    {
        // Input1 and Input2 are passed in that order. Because the coroutine is hosted on
        // GameCore.instance, destroying the window right after does not stop it.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CrossQuestController>().Execute(CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value
            , CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value));
        Destroy(gameObject);
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
