/*
 * Each frame sets a toggle's interactable state from whether the engine's current page allows
 * skipping.
 */
using UnityEngine;
using UnityEngine.UI;

using Utage;

//
//	Skip状態のボタン表示
//
[AddComponentMenu("Utage/TemplateUI/SkipButtonState")]
public class UtageUguiSkipButtonState : MonoBehaviour
{
    /// 管理しているエンジン
    [SerializeField]
    AdvEngine engine;
    /// <summary>
    /// Found by scene search only when not assigned, then cached.
    /// </summary>
    public AdvEngine Engine { get { return engine ?? (engine = FindObjectOfType<AdvEngine>() ); } }	

    // ターゲットのスキンボタン
    public Toggle target;

    void Update()
    {
        if (target == null) return;

        target.interactable = Engine.Page.EnableSkip();
    }
}
