/*
 * Destroys its GameObject after the longest child tween, counting delay plus duration and
 * including inactive children, would have finished.
 */
using UnityEngine;

/// <summary>
/// UITweenエフェクト自動削除クラス
/// </summary>
public class UITweenAutoDestroy : MonoBehaviour 
{
    void Start () 
    {
        var t = 0f;
        foreach (var tween in gameObject.GetComponentsInChildren<UITweener>(true))
        {
            var _t = tween.delay + tween.duration;
            if(t < _t)
            {
                t = _t;
            }
        }

        Destroy(gameObject, t);
    }
}
