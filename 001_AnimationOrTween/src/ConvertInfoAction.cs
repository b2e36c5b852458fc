/*
 * Shows the user's own transfer ID and password in the ConvertWindow prefab, with both inputs made
 * non-clickable. The ID is written once in UpdateUI from UserModel.myUser.gameId. The password is
 * copied from GameConvert.convertPassword on every Update, so when the UpdatePassword coroutine
 * started by ActionUpdate changes that value, the field follows without any callback.
 */
using UnityEngine;

public class ConvertInfoAction : CommonWindowAction
{
    public static GameObject Create(int depth)
    {
        GameObject obj = GameView.CreatePanel("Window/ConvertWindow", GameCore.instance.Main, depth);
        obj.AddComponent<ConvertInfoAction>();
        obj.GetComponent<ConvertInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
        obj.GetComponent<ConvertInfoAction>().Init();
        obj.GetComponent<ConvertInfoAction>().UpdateUI();
        obj.GetComponent<ConvertInfoAction>().PlayWindow();
        return obj;
    }

    protected override string title
    {
        get { return "引き継ぎ情報"; }
    }

    protected override string detail
    {
        get { return "引き継ぎ情報です"; }
    }

    protected override string buttonTextNG { get { return "閉じる"; } }

    public void UpdateUI()
    {
        SingleMode();
        // Disabling the BoxColliders stops taps from reaching the inputs, so the shown values
        // cannot be edited.
        CustomGameObject.FindChild(Window, "Input1").GetComponent<BoxCollider>().enabled = false;
        CustomGameObject.FindChild(Window, "Input2").GetComponent<BoxCollider>().enabled = false;
        CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().value = UserModel.myUser.gameId;
        // The label text is set as well as the value, so the ID appears on screen right away.
        CustomGameObject.FindChild(Window, "Input1").GetComponent<UIInput>().label.text = UserModel.myUser.gameId;
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Button"), ActionUpdate, 1);
    }

    public override void Update()
    {
        // The field is written only when it differs from the stored password, so it is not
        // reassigned every frame.
        if (CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value != GameConvert.convertPassword)
        {
            CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().value = GameConvert.convertPassword;
            CustomGameObject.FindChild(Window, "Input2").GetComponent<UIInput>().label.text = GameConvert.convertPassword;
        }
    }

    public void ActionUpdate()
    {
        // The window stays open; the new password appears through Update once
        // GameConvert.convertPassword changes.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ConvertController>().UpdatePassword());
    }

    public override void ActionNG()
    {
        base.ActionNG();
    }
}
