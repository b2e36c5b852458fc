/*
 * Drives one turn-order portrait: which unit it shows, its slide, swap and exit animations, and
 * the flags BattleTrunUnitManager reads each turn. The manager asks CheckSetOut whether the
 * portrait leaves, then CheckIncludeNextTurnSetUnit whether it takes a slot, with TurnStartInit
 * clearing the per-turn claim in between. Units are matched by id, and a portrait that leaves is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleTurnUnitAction : MonoBehaviour
{
    protected GameBattleUnit gameBattleUnit;
    /// <summary>
    /// Set by SetFirst on the front portrait; the next CheckSetOut then fades it out.
    /// </summary>
    protected bool isDelete = false;
    /// <summary>
    /// Per-turn claim so a portrait moves to at most one slot.
    /// </summary>
    protected bool isSetTurnUnit = false;
    protected string UnitName = "Unit";


    public GameObject Unit { get { return base.gameObject; } }

    public GameObject enemyObject { get { return CustomGameObject.FindChild(this.gameObject, "Enemy"); } }

    public void TurnStartInit()
    {
        this.isSetTurnUnit = false;
    }

    public bool IsSame(GameBattleUnit unit)
    {
        bool isSame = false;
        // An empty portrait or a null unit never matches.
        if (unit == null || this.gameBattleUnit == null)
        {
            return isSame;
        }

        if (unit.id == this.gameBattleUnit.id)
        {
            isSame = true;
        }

        return isSame;
    }

    public bool IsNotSprite()
    {
        if (this.gameBattleUnit == null)
        {
            return true;
        }

        return false;
    }

    public void SetTurnUnitSprite(GameBattleUnit unit)
    {
        GameObject tObj = this.gameObject;
        if (unit == null)
        {
            // A null unit hides the portrait and keeps the previous unit.
            tObj.SetActive(false);
            return;
        }

        this.gameBattleUnit = unit;
        this.SetShowEnemy(!unit.isPlayer);
        tObj.SetActive(true);
        Vector3 tLocalScale = CustomGameObject.GetScale(this.gameObject);

        UISprite tSprite = this.Unit.GetComponent<UISprite>();
        if (tSprite != null)
        {
            tSprite.atlas = unit.uiAtlasFull;
            // The sprite is "full_" followed by the unit's image id, taken from the unit's
            // full-size atlas.
            tSprite.spriteName = "full_" + unit.unitImageId;
            tSprite.MakePixelPerfect();
        }

        // Re-applies the x and y scale read before the sprite swap so the portrait keeps its size.
        CustomGameObject.SetScaleX(this.gameObject, tLocalScale.x);
        CustomGameObject.SetScaleY(this.gameObject, tLocalScale.y);
    }

    public void Init(int num)
    {
    }

    public void testInit(int num)
    {
        CustomGameObject.FindChild(this.gameObject, "HpBar").SetActive(false);
        CustomGameObject.FindChild(this.gameObject, "Shadow").SetActive(false);

        CustomGameObject.SetScale(this.gameObject, 0.5f);
        // Portraits step 50 left per index: index 2 lands at x -150 with scale 0.5, while index 0
        // sits at -50 scaled to 0.8.
        CustomGameObject.SetPositionX(this.gameObject, -50 - (num * 50));

        if (num == 0)
        {
            CustomGameObject.SetScale(this.gameObject, 0.8f);
        }

        UIButton button = this.Unit.GetComponent<UIButton>();
        if (button != null)
        {
            button.enabled = false;
        }

    }

    #region 次の行動順を出現させる行動とそのセット

    public IEnumerator PlayOut(bool forceDestroy = false)
    {
        if (forceDestroy)
        {
            // A forced exit destroys at once with no fade.
            UnityEngine.Object.Destroy(this.gameObject);
            yield break;
        }

        this.gameObject.SetActive(true);
        TweenAlpha twAlpha = TweenAlpha.Begin(this.gameObject, 0.1f, 0f);
        twAlpha.PlayForward();

        // Waits for the 0.1 s fade to zero to disable itself before destroying.
        while (twAlpha.enabled)
        {
            yield return null;
        }

        UnityEngine.Object.Destroy(this.gameObject);
        yield break;
    }

    /// <summary>
    /// executeDecisions行動順に合わせた正しい位置に移動する。
    /// </summary>
    public void PlayNextMove(ref Vector3 tarPos)
    {
        this.gameObject.SetActive(true);
        // A target left of the current x first jumps to -400, so the portrait enters from the left
        // instead of sliding back; from 100 to -50 it jumps to -400 and then tweens right to -50.
        if (tarPos.x < CustomGameObject.LocalPosition(this.gameObject).x)
        {
            CustomGameObject.SetPositionX(this.gameObject, -400);
        }

        TweenPosition twPos = TweenPosition.Begin(this.gameObject, 0.1f, tarPos);
        twPos.PlayForward();
    }

    public IEnumerator PlayNextScale(GameBattleUnit unit, int num)
    {
        // Delay is num × 0.1 s; num 3 waits 0.3 s.
        float waitTime = num;
        waitTime *= 0.1f;

        yield return new WaitForSeconds(waitTime);

        Vector3 tLocalScale = this.gameObject.transform.localScale;
        // Shrinks to zero, swaps the unit while invisible, then grows back to the scale held
        // before the shrink.
        TweenScale twScale = TweenScale.Begin(this.gameObject, 0.1f, Vector3.zero);
        twScale.PlayForward();
        while (twScale.isActiveAndEnabled)
        {
            yield return null;
        }

        this.SetTurnUnitSprite(unit);

        CustomGameObject.SetScale(this.gameObject, 0f);
        this.SetShowEnemy(!unit.isPlayer);
        twScale = TweenScale.Begin(this.gameObject, 0.1f, tLocalScale);
        twScale.PlayForward();

        yield return null;
    }
    #endregion

    #region 外部CLASS使用処理
    public bool IsOutList()
    {
        bool isOut = false;
        if (this.gameBattleUnit == null)
        {
            return isOut;
        }

        // Only an assigned unit that is dead counts as out.
        if (this.gameBattleUnit.isDead)
        {
            isOut = true;
        }

        return isOut;
    }

    public void SetShowEnemy(bool show)
    {
        this.enemyObject.SetActive(show);
    }

    public static BattleTurnUnitAction Create(GameObject parent, GameBattleUnit unit)
    {
        GameObject obj = GameView.CreateParts("Battle/BattleTurnUnit", parent);
        BattleTurnUnitAction act = obj.AddComponent<BattleTurnUnitAction>();
        act.SetTurnUnitSprite(unit);

        return act;
    }

    /// <summary>
    /// executeDecisions行動順リストを元に、外部で1ターン経った時に動く処理
    /// </summary>
    public bool CheckSetOut(ref List<GameBattleUnit> nextList)
    {
        // Flagged or dead portraits fade out; both removal paths return true so the caller drops
        // them from its list.
        if (this.isDelete || this.IsOutList())
        {
            GameCore.instance.StartCoroutine((this.PlayOut()));
            return true;
        }

        // 進まないでセット済み
        foreach (GameBattleUnit unit in nextList)
        {
            if(this.IsSame(unit))
            {
                return false;
            }
        }

        // The unit is absent from the upcoming order, so the portrait is destroyed without a fade.
        GameCore.instance.StartCoroutine((this.PlayOut(true)));
        return true;
    }

    public bool CheckIncludeNextTurnSetUnit(GameBattleUnit battleUnit, ref Vector3 tarPos)
    {
        bool isOkSetNextMove = false;
        // An empty portrait adopts the unit; otherwise it must already show the same unit and be
        // unclaimed this turn.
        if (this.IsNotSprite())
        {
            this.SetTurnUnitSprite(battleUnit);
            this.PlayNextMove(ref tarPos);
            isOkSetNextMove = true;
        }
        else if (!this.isSetTurnUnit && this.IsSame(battleUnit))
        {
            this.PlayNextMove(ref tarPos);
            isOkSetNextMove = true;
        }

        if (isOkSetNextMove)
        {
            this.isSetTurnUnit = true;
        }

        return isOkSetNextMove;
    }

    public void SetFirst()
    {
        this.isDelete = true;
    }
    #endregion
}
