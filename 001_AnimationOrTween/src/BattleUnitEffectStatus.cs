/*
 * Shows a unit's status-effect icons, each paired by index with a UITweener in the two serialized
 * arrays. InitPosition places the group once, and SetIcon fills one slot and decides whether its
 * brightness loop plays.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleUnitEffectStatus : MonoBehaviour
{
    [SerializeField]
    private UISprite[] icons;

    [SerializeField]
    private UITweener[] anims;

    private bool isFirst = true;

    /// <summary>
    /// 初期ポジション 敵の高さ的に今の実装なら見えないといけない
    /// </summary>
    public void InitPosition(GameBattleUnit unit, UISprite unitSprite)
    {
        if (!isFirst)
        {
            return;
        }

        this.isFirst = false;
        if (!unit.isPlayer)
        {
            int y = unitSprite.height;
            // ボスはサイズが大きく理論値では見えないため位置を下げる
            if (unit.isBoss)
            {
                // A boss whose sprite is 300 high puts the icons at 138; other enemies use the
                // height itself, and players keep the prefab position.
                CustomGameObject.SetPositionY(this.gameObject, y - 162f);
            }
            else
            {
                CustomGameObject.SetPositionY(this.gameObject, y);
            }
        }
    }

    public void SetIcon(MasterEffectStatusModel status, int index, Dictionary<int, int> effect)
    {
        if (status == null)
        {
            return;
        }

        UISprite icon = this.icons[index];
        UITweener anim = this.anims[index];
        if (icon != null)
        {
            icon.spriteName = status.iconName;
            icon.alpha = 1f;
        }

        if (anim != null)
        {
            //　輝度ループが含まれている場合に再生する
            bool isEnabled = false;
            // The dictionary must contain key 3; for integers this holds only for the value 1,
            // since 2 gives 2 - 1 = 1, which is not below 1.
            if (effect[3] > 0 && (effect[3] - 1) < 1)
            {
                isEnabled = true;
            }

            if (isEnabled)
            {
                anim.enabled = true;
                anim.Play(true);
                // Resetting between the two Play calls restarts the loop from its beginning.
                anim.ResetToBeginning();
                anim.Play(true);
            }
            else
            {
                anim.enabled = false;
            }
        }
    }
}
