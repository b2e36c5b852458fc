/*
 * Turns a UI button into a source of clicks, long presses and repeated hold calls. Start calls
 * Init, which tunes the button's colours, scale and collider and hooks OnClickResult into the
 * button's click list. OnPress and OnDrag set the shared press state (is_push, is_long, time,
 * longPressDistance). Update reads that state each frame to fire the long-press callback once and
 * the leave callback repeatedly while the button is held. A click runs the plain callback if set,
 * else the parameterised one, else a controller method found by name through reflection and run as
 * a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

/*
 ボタンいじるだけのアクション
*/
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIButtonScale))]
public class ButtonAction : CommonObjectAction
{
    /// <summary>
    /// ロングプレスで判定する際の移動量の最大値
    /// </summary>
    public const float MaxLongPressDistance = 20f;

    /// <summary>
    /// ロングプレスアクションが発火するまでの時間（秒）
    /// </summary>
    public const float MaxLongPressTime = 0.7f;

    /**設定*/
    public ButtonSetting Setting = ButtonSetting.Free;
    /// <summary>
    /// With ResizeCollider, Init fits the collider to the first UISprite, UITexture or UILabel it
    /// finds, in that order. Free leaves the collider as it is.
    /// </summary>
    public enum ButtonSetting{
        Free,
        ResizeCollider,
    }

    /** 押した時の効果音*/
    public int SE = 0;

    public bool scale_format = true;
    /// <summary>
    /// When true, Init sets the pressed colour to the default colour, at full alpha.
    /// </summary>
    public bool color_format = true;

    /// <summary>
    /// When both names are non-empty and no click callback is set, a click calls the public method
    /// targetMethod on the component named targetName + "Controller".
    /// </summary>
    public string targetName = string.Empty;
    public string targetMethod = string.Empty;

    /// <summary>
    /// Update sets this to 1 on every frame the button isn't held with a leave callback. Counting
    /// then starts from 1, so the first leave call comes on the ninth held frame.
    /// </summary>
    private int leaveCount = 0;
    private bool is_push;
    /// <summary>
    /// Set once the long press has fired or the press has been dragged away. While it is set,
    /// Update skips the long-press check until Reset.
    /// </summary>
    private bool is_long;
    /// <summary>
    /// Seconds held, summed in Update while is_push is set and compared with MaxLongPressTime.
    /// </summary>
    private float time;
    public GameCore.Callback callback;
    public GameCore.Callback callback_long;
    public GameCore.Callback callback_leave;

    /// <summary>
    /// Each parameterised callback is used only when its plain counterpart is null. It receives the
    /// matching setParam object.
    /// </summary>
    public GameCore.CallbackAndParam callbackParam;
    public GameCore.CallbackAndParam callbackParamLong;
    public GameCore.CallbackAndParam callbackParamLeave;

    public object setParam;
    public object setParamLong;
    public object setParamLeave;

    public Vector2 longPressDistance = new Vector2 (0 ,0 );

    void Start() {
        Init();
    }

    /** ユニットの初期化*/
    public void Init() {

        // colliderのリサイズ処理
        if (Setting == ButtonSetting.ResizeCollider) {
            if (this.gameObject.GetComponent<UISprite> () != null) {
                this.gameObject.GetComponent<UISprite> ().ResizeCollider ();
            }else if (this.gameObject.GetComponent<UITexture> () != null) {
                this.gameObject.GetComponent<UITexture> ().ResizeCollider ();
            }else if (this.gameObject.GetComponent<UILabel> () != null) {
                this.gameObject.GetComponent<UILabel> ().ResizeCollider ();
            }
        }

        // ボタンカラーのセッティング
        var button = this.gameObject.GetComponent<UIButton> ();

        // ボタンがプレスされた際の色を通常色と同じにする
        if (color_format) {
            Color pc = Color.white;
            pc = button.defaultColor;
            button.pressed = new Color (pc.r, pc.g, pc.b, 1f);
        }

        // Hover uses the default colour unchanged, alpha included, so hovering shows no tint.
        button.hover = new Color (button.defaultColor.r, button.defaultColor.g, button.defaultColor.b, button.defaultColor.a);

        // ボタンの拡大縮小率のセッティング
        var scale = this.gameObject.GetComponent<UIButtonScale> ();
        // With scale_format, the hover and pressed scales are both one, so the button neither
        // grows nor shrinks. Hover is kept at one either way.
        if (scale_format && scale != null) {
            scale.hover = Vector3.one;
            scale.pressed = Vector3.one;
        }
        if(scale != null)
            scale.hover = Vector3.one;

        // The handler is attached only when the list is empty, so calling Init again adds no
        // second handler. A button that already has click delegates never gets OnClickResult.
        if (button.onClick.Count == 0)
        {
            button.onClick.Add(new EventDelegate(OnClickResult));
        }
    }

    /// <summary>
    /// NGUI sends true on touch down and false on release. Release clears all press state through
    /// Reset.
    /// </summary>
    void OnPress(bool flg) {
        if (flg) {
            this.is_push = true;
            longPressDistance = Vector2.zero;
        } else {
            Reset ();
        }
    }

    public override void Update() {
        if (is_push == true) {
            time += Time.deltaTime;
        }

        // Once the button has been held for more than 0.7 s without being dragged away, the long
        // callback fires once. Clearing is_push stops the timer, and is_long blocks a repeat until
        // Reset.
        if (is_long == false) {
            if (callback_long != null || callbackParamLong != null) {
                if (time > MaxLongPressTime) {
                    time = 0f;
                    is_push = false;
                    if (SE > 0) SoundManager.Instance.PlaySE(SE);

                    if (callback_long != null) {
                        callback_long();
                    }else if(callbackParamLong != null) {
                        callbackParamLong(setParamLong);
                    }

                    is_long = true;
                }
            }
        }

        // Example: starting at 1, the count reaches 10 on the ninth held frame and the leave
        // callback fires. It then drops to 1 and fires again every nine frames until release.
        if ((callback_leave != null || callbackParamLeave != null) && is_push == true) {
            leaveCount++;
            if (leaveCount >= 10) {
                leaveCount = 1;
                if (callback_leave != null) {
                    callback_leave();
                }else if(callbackParamLeave != null) {
                    callbackParamLeave(setParamLeave);
                }
            }
        } else {
            leaveCount = 1;
        }
    }

    /// <summary>
    /// The sound plays first whenever SE is positive. Dispatch then runs callback, else
    /// callbackParam with setParam, else reflection.
    /// </summary>
    void OnClickResult() {
        if (is_long == true) {
            is_long = false;
        }

        if (SE > 0) SoundManager.Instance.PlaySE(SE);

        if (callback != null) {
            callback ();
        } else if (callbackParam != null) {
            callbackParam(setParam);
        } else {
            if (targetName != string.Empty && targetMethod != string.Empty) {
                ReflectResult ();
            }
        }
    }

    /// <summary>
    /// Gets the component named targetName + "Controller" on GameCore's Controllers object, or adds
    /// one if it is missing. It then looks up the public method targetMethod, invokes it with no
    /// arguments and starts the returned IEnumerator as a coroutine on GameCore. For example,
    /// "Home" and "MainFromNonTitle" call HomeController.MainFromNonTitle. If no component is
    /// obtained or no method is found, it returns without doing anything.
    /// </summary>
    public void ReflectResult() {
        var component = GameCore.instance.Controllers.GetComponent (targetName + "Controller");
        if (component == null) {
            component = GameCore.instance.Controllers.AddComponent (System.Type.GetType (targetName + "Controller"));
            if (component == null) {
                return;
            }
        }

        System.Type type = System.Type.GetType (targetName + "Controller");
        MethodInfo cInfo;
        IEnumerator cResult;
        cInfo = type.GetMethod (targetMethod);
        if (cInfo == null) {
            return;
        }
        cResult = cInfo.Invoke (component, new System.Object[]{} ) as IEnumerator;
        GameCore.instance.StartCoroutine (cResult);
    }

    public void Reset() {
        leaveCount = 0;
        time = 0;
        is_push = false;
        is_long = false;
        longPressDistance = Vector2.zero;
    }

    /// <summary>
    /// Dragging off the button cancels a pending long press.
    /// </summary>
    public void OnDragOut() {
        is_long = true;
    }

    /// <summary>
    /// Sums the drag deltas of one press. Once the total reaches 20 units, the press counts as a
    /// drag and the long press is cancelled. Example: deltas (12, 0) and (0, 16) total (12, 16),
    /// whose length is exactly 20.
    /// </summary>
    public void OnDrag(Vector2 delta) {
        if (is_long == false) {
            longPressDistance += delta;
            if (longPressDistance.magnitude >= MaxLongPressDistance) {
                is_long = true;
            }
        }
    }

    /// <summary>
    /// Toggles both the collider and the UIButton, so a disabled button takes no touches. Either
    /// component may be missing.
    /// </summary>
    public void SetEnableButton(bool enable)
    {
        var bc = this.GetComponent<BoxCollider>();
        if (bc != null)
            bc.enabled = enable;

        var ub = this.GetComponent<UIButton>();
        if (ub != null)
            ub.enabled = enable;
    }
}
