/*
 * Collects two inputs for data transfer and passes them to ConvertController.Execute. UpdateUI,
 * which Create runs after Init, binds the "Button" child to ActionUpdate and overwrites its label
 * text.
 */
using UnityEngine;

public class ConvertAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        GameObject obj = GameView.CreatePanel("Window/ConvertWindow", GameCore.instance.Main, depth);
        obj.AddComponent<ConvertAction>();
        obj.GetComponent<ConvertAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<ConvertAction>().Init();
        obj.GetComponent<ConvertAction>().UpdateUI();
        obj.GetComponent<ConvertAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "引き継ぎ"; }
    }

    protected override string detail
    {
        get { return "データを引き継げます"; }
    }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void UpdateUI()
    {
        SingleMode();
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), ActionUpdate, 1);
        // The prefab's button label is replaced here with the transfer wording.
        CustomGameObject.FindChild(Window, "Button/Label").GetComponent<UILabel>().text = "引き継ぐ";
    }

    public void ActionUpdate()
    {
        // The Input1 and Input2 values are read at click time and passed in that order. The window
        // is then destroyed while the coroutine keeps running on GameCore.instance.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().Execute(CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value
            , CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value));
        Destroy(gameObject);
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
