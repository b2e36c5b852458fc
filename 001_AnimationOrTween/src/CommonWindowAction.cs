/*
 * A dialog base whose parts are found by name paths on every access and never cached: MainPanel
 * under the root, Window under MainPanel, then Buttons, labels and Party under Window. Init puts
 * the main panel one depth above the root panel, writes the title, detail and button texts from
 * virtual properties, and binds the OK and NG buttons to ActionOK and ActionNG. PlayWindow
 * activates the root, shrinks the window and plays its TweenScale forward, calling
 * ActionOpenWindow when it finishes. By default OK invokes callbackOK and NG destroys the whole
 * dialog.
 */
using UnityEngine;

/// <summary>
/// 共通システムパーツ
/// </summary>
public class CommonWindowAction : CommonAction
{
    /// <summary>
    /// ActionOK invokes callbackOK; UpdateConfirmButton binds both callbacks directly to the
    /// buttons.
    /// </summary>
    protected GameCore.Callback callbackOK, callbackNG;

    protected virtual GameObject Party
    {
        get
        {
            return CustomGameObject.FindChild(Window, "Party");
        }
    }

    public GameObject MainPanel
    {
        get
        {
            return CustomGameObject.FindChild(gameObject, "MainPanel");
        }
    }
    public GameObject Window
    {
        get
        {
            return CustomGameObject.FindChild(MainPanel, "Window");
        }
    }
    public GameObject Buttons
    {
        get
        {
            return CustomGameObject.FindChild(Window, "Buttons");
        }
    }


    protected virtual UILabel LeaderSkillLabel
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(Party, "ReaderSkill/Text");
        }
    }
    protected GameObject ButtonOK
    {
        get
        {
            return CustomGameObject.FindChild(Buttons, "ButtonOK");
        }
    }
    protected GameObject ButtonNG
    {
        get
        {
            return CustomGameObject.FindChild(Buttons, "ButtonNG");
        }
    }
    protected UILabel ButtonOkLabel
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(ButtonOK, "Label");
        }
    }
    protected UILabel ButtonNgLabel
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(ButtonNG, "Label");
        }
    }
    protected UILabel TitleLabel
    {
        get
        {
            // Unlike the other labels, Title has no null check here or in Init, so the Window must
            // contain a "Title" child with a UILabel.
            return CustomGameObject.FindChild(Window, "Title").GetComponent<UILabel>();
        }
    }
    protected UILabel DetailLabel
    {
        get
        {
            return CustomGameObject.FindComponent<UILabel>(Window, "Detail");
        }
    }
    protected TweenScale TwScale
    {
        get
        {
            return Window.GetComponent<TweenScale>();
        }
    }


    protected virtual string title
    {
        get
        {
            return "タイトル";
        }
    }
    protected virtual string detail
    {
        get
        {
            return "説明文";
        }
    }
    protected virtual string buttonTextOK
    {
        get
        {
            return "はい";
        }
    }
    protected virtual string buttonTextNG
    {
        get
        {
            return "いいえ";
        }
    }
    protected virtual int depth
    {
        get
        {
            // Reads the UIPanel on the root object, so the root must carry one.
            return gameObject.GetComponent<UIPanel>().depth;
        }
    }


    public virtual void Init()
    {
        // Puts the main panel one above the root panel; for example, root depth 10 gives the main
        // panel depth 11.
        MainPanel.GetComponent<UIPanel>().depth = depth + 1;

        TitleLabel.text = title;
        // The detail label is only written when a subclass overrides detail with different text,
        // so with the default the prefab's own text stays.
        if (DetailLabel != null && detail != "説明文")
        {
            DetailLabel.text = detail;
        }
        if (ButtonOkLabel != null)
        {
            ButtonOkLabel.text = this.buttonTextOK;
        }
        if (ButtonNgLabel != null)
        {
            ButtonNgLabel.text = this.buttonTextNG;
        }

        // Routes clicks through the overridable ActionOK and ActionNG methods.
        GameView.UpdateButtonAction(ButtonOK, ActionOK);
        GameView.UpdateButtonAction(ButtonNG, ActionNG);
    }
    public virtual void SingleMode()
    {
        // Hides OK and moves NG to x 0 so only one button remains.
        ButtonOK.SetActive(false);
        CustomGameObject.SetPositionX(ButtonNG, 0f);
    }


    public virtual void ActionOK()
    {
        if (callbackOK != null)
            callbackOK();
    }
    public virtual void ActionNG()
    {
        ActionClose();
    }


    public virtual void PlayWindow()
    {
        // ルートゲームオブジェクト
        gameObject.SetActive(true);
        // ウィンドウ表示
        var win = TwScale;
        if (win != null)
        {
            // The window is set to a scale of 0.0001 before the tween plays forward;
            // ActionOpenWindow is added as a finish callback.
            CustomGameObject.SetScale(Window, .0001f);

            win.AddOnFinished(new EventDelegate(ActionOpenWindow));
            win.PlayForward();
        }
    }

    public virtual void ActionOpenWindow()
    {

    }
    public virtual void ActionClose()
    {
        // Destroys the root object, not only the window.
        Destroy(gameObject);
    }


    public void SettingTitle(string text)
    {
        TitleLabel.text = text;
    }
    public void SettingDetail(string text)
    {
        DetailLabel.text = text;
    }
    public void UpdateConfirmButton()
    {
        // After this, OK calls callbackOK directly instead of going through ActionOK, and NG calls
        // callbackNG instead of closing the dialog.
        GameView.UpdateButtonAction(ButtonOK, callbackOK);
        GameView.UpdateButtonAction(ButtonNG, callbackNG);
    }
    public void UpdateLabelButtonOK(string text)
    {
        ButtonOkLabel.text = text;
    }
    public void UpdateLabelButtonNG(string text)
    {
        ButtonNgLabel.text = text;
    }

    public bool isPlayingAnimation()
    {
        var win = TwScale;
        // True while the TweenScale component is enabled and its object active; false when there
        // is no TweenScale.
        return (win != null && win.isActiveAndEnabled);
    }
}
