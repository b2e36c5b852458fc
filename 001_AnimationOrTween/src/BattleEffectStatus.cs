using UnityEngine;

/// <summary>
/// バトル時のステータス用エフェクト
/// </summary>
public class BattleEffectStatus : MonoBehaviour
{
    /// <summary>
    /// Icon sprites for status effects, assigned in the inspector.
    /// </summary>
    public UISprite[] iconSprites;
}
