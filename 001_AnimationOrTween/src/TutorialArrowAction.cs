/*
 * Shows a bouncing tutorial arrow as a child of a target button and locks the UI so that only this
 * button can be pressed. Create builds the panel, positions it, starts the tween, stores the
 * parent as the button, and then hooks the arrow's handler into that button's delegates. When the
 * button is pressed, the handler restores every main button, removes the arrow, advances the
 * tutorial and detaches itself from the button.
 */
using UnityEngine;

public class TutorialArrowAction : CommonAction
{
    protected GameObject button;

    /// <summary>
    /// Parent must be the button the arrow points at; x and y are offsets local to it, so (0, 50)
    /// sits 50 units above its pivot.
    /// </summary>
    public static TutorialArrowAction Create(GameObject parent, int depth, float x, float y)
    {
        GameObject panel = GameView.CreatePanel("Tutorial/Arrow", parent, depth);
        TutorialArrowAction script = panel.AddComponent<TutorialArrowAction>();
        script.Init(x, y);
        script.UpdateUI();

        // Must be assigned before InitButtonSetting, which reads this field to find the
        // ButtonAction.
        script.button = parent;
        script.InitButtonSetting();

        return script;
    }

    public void Init(float x, float y)
    {
        // Only x and y come from the caller; the z value is read from the transform's world
        // position and kept as the local z.
        gameObject.transform.localPosition = new Vector3(x, y, transform.position.z);
    }

    public void UpdateUI()
    {
        GameObject obj = CustomGameObject.FindChild(gameObject, "Sprite");

        TweenPosition tween = obj.GetComponent<TweenPosition>();
        //アニメーション↑↓
        tween.PlayForward();

    }

    //押すことのできるボタン
    public bool InitButtonSetting()
    {
        //ボタンは入ってくるもの
        if (button == null)
        {
            // With no target, nothing is disabled, so the rest of the UI stays usable.
            return false;
        }

        ButtonAction actButton = button.GetComponent<ButtonAction>();
        if (actButton == null)
        {
            return false;
        }

        // Disabling everything first and then re-enabling just the target leaves this button as
        // the only one that accepts input.
        GameCore.instance.AllMainButtonEnable(false);

        SetEnableButton(actButton, true, true);

        return true;
    }

    private void SetEnableButton(ButtonAction button, bool enable, bool setCallBack = false)
    {
        if (button == null)
        {
            return;
        }

        button.SetEnableButton(enable);
        // The handler joins whichever delegate the button already has. If both are null, it is
        // attached to callback, followed by the button's target method when it has one.
        if (setCallBack)
        {
            //コールバックをつける
            if (button.callback != null)
            {
                button.callback += OnButton;
            }
            else if (button.callbackParam != null)
            {
                button.callbackParam += OnButtonParam;
            }
            else
            {
                button.callback += OnButton;
                if (button.targetName != string.Empty && button.targetMethod != string.Empty)
                {
                    button.callback += button.ReflectResult;
                }
            }
        }
    }
    //ボタンを押す処理
    void OnButton()
    {
        // Destroy takes effect at the end of the frame, so the steps below still run on this
        // component.
        GameCore.instance.AllMainButtonEnable(true);

        //矢印を消去
        Destroy(gameObject);

        //Tutoの処理
        GameManager.Instance.TutorialOnButtonNextProcess();

        //親のボタンの処理
        SubButtunCallBack();
    }

    /// <summary>
    /// Handles buttons that use the parameterised delegate; the parameter is ignored and the steps
    /// match OnButton.
    /// </summary>
    void OnButtonParam(object param)
    {
        GameCore.instance.AllMainButtonEnable(true);

        //矢印の消去
        Destroy(gameObject);

        //Tutoの処理
        GameManager.Instance.TutorialOnButtonNextProcess();

        //親のボタンの処理
        SubButtunCallBack();
    }

    //親に対してのコールバック外し
    private void SubButtunCallBack()
    {
        if (button == null)
        {
            return;
        }

        ButtonAction actButton = button.GetComponent<ButtonAction>();
        if (actButton == null)
        {
            return;
        }

        // Removes the handler from the same delegate that SetEnableButton chose, checked in the
        // same order, so a later press of this button no longer triggers tutorial steps.
        if (actButton.callback != null)
        {
            actButton.callback -= OnButton;
        }
        else if (actButton.callbackParam != null)
        {
            actButton.callbackParam -= OnButtonParam;
        }
    }

}
