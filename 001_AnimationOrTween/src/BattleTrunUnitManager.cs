/*
 * Keeps the turn-order strip of unit portraits in step with the battle's upcoming action order.
 * CreateTurnUnitAll binds a BattleTurnUnitAction to each Unit1..UnitN child of the strip group and
 * records their local positions as slots, whose count bounds every later list.
 * SetTurnUnitAllTexture fills the slots directly, while NextTrunMove and NextTrunScale animate the
 * change after a turn, both reading the order from BaseGameBattle.GetExecuteDecisionList.
 * objectActionList holds the portraits in on-screen order, index 0 being the next actor.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleTrunUnitManager
{
    private GameObject parentObject;
    private List<BattleTurnUnitAction> objectActionList = new List<BattleTurnUnitAction>();
    /// <summary>
    /// Slot positions captured once; their count is the number of portraits shown.
    /// </summary>
    private List<Vector3> turnUnitPos = new List<Vector3>();
    private List<BattleTurnUnitAction> turnList = new List<BattleTurnUnitAction>();

    public BattleTrunUnitManager(ref GameObject obj)
    {
        this.parentObject = obj;
    }

    public GameObject turnParentObject { get { return CustomGameObject.FindChild(this.parentObject, "BottomAnchor/FootPanel/Group"); } }

    public GameObject TurnPanel { get { return CustomGameObject.FindChild(this.parentObject, "BottomAnchor/FootPanel/Group"); } }

    public void CreateTurnUnitAll()
    {
        this.objectActionList = new List<BattleTurnUnitAction>();
        // Looks up children named Unit1 to UnitN, where N is the child count; a missing name is
        // skipped and adds no slot.
        for (int i = this.TurnPanel.transform.childCount, j = 0; j < i; j++)
        {
            GameObject tObj = this.CreateTurnUnit(this.TurnPanel, j + 1);
            if (tObj != null)
            {
                this.turnUnitPos.Add(CustomGameObject.LocalPosition(tObj));
            }
        }

        this.SetActiveAll(false);
    }

    public GameObject CreateTurnUnit(GameObject parent, int count)
    {
        if (parent == null)
        {
            return null;
        }

        GameObject tObj = CustomGameObject.FindChild(parent, "Unit" + count);
        if (tObj != null)
        {
            BattleTurnUnitAction tAct = tObj.AddComponent<BattleTurnUnitAction>();
            this.objectActionList.Add(tAct);
            tAct.Init(this.objectActionList.Count - 1);
            this.turnList.Add(tAct);
        }

        return tObj;
    }

    public void SetTurnUnitAllTexture()
    {
        int tUnitNum = this.GetBattleUnitNum();
        // At least one unit is requested even when none is alive.
        if (tUnitNum <= 0)
        {
            tUnitNum = 1;
        }

        List<GameBattleUnit> tList = BaseGameBattle.GetExecuteDecisionList(tUnitNum, false);
        int cnt = 0;
        int listCnt = this.turnUnitPos.Count;
        foreach (GameBattleUnit unit in tList)
        {
            this.SetTurnUnit(unit, cnt);
            cnt++;
            // Stops once every slot has a unit, even if the order list is longer.
            if (cnt >= listCnt)
            {
                break;
            }
        }
    }

    public void SetTurnUnit(List<BattleTurnUnitAction> list, GameBattleUnit unit, int num)
    {
        // Out-of-range indices are ignored rather than throwing.
        if (num < 0 || list.Count <= num)
        {
            return;
        }

        if (list[num] != null)
        {
            list[num].SetTurnUnitSprite(unit);
        }
    }

    public void SetTurnUnit(GameBattleUnit unit, int num)
    {
        if (num < 0 || this.objectActionList.Count <= num)
        {
            return;

        }

        if (this.objectActionList[num] != null)
        {
            this.objectActionList[num].SetTurnUnitSprite(unit);
        }
    }

    public int GetBattleUnitNum()
    {
        // Alive units capped at the slot count; 7 alive with 5 slots gives 5.
        int tUnitNum = BaseGameBattle.GetUnitByAlive().Count;

        int tMaxTurnValue = this.turnUnitPos.Count;
        if (tUnitNum > tMaxTurnValue)
        {
            tUnitNum = tMaxTurnValue;
        }

        return tUnitNum;
    }

    /// <summary>
    /// 一括アクティブON/OFF
    /// </summary>
    public void SetActiveAll(bool active)
    {
        foreach (BattleTurnUnitAction act in this.objectActionList)
        {
            act.gameObject.SetActive(active);
        }

    }

    #region リフレッシュなどされた時 テクスチャのみ更新し ターン順だけ更新されていれば 問題なく1ターン進めるか
    public void NextTrunMove()
    {
        // 次の行動順リスト
        int tUnitNum = this.turnUnitPos.Count;
        List<GameBattleUnit> unitList = BaseGameBattle.GetExecuteDecisionList(tUnitNum, false);
        // Trims the order list to exactly one entry per slot.
        unitList = unitList.GetRange(0, tUnitNum);

        // 今の行動順リストのうち次の行動順リストのバッティングしないものを削除
        List<BattleTurnUnitAction> tDeleteMoveList = this.objectActionList.FindAll(
            delegate (BattleTurnUnitAction x)
            {
                // When CheckSetOut returns true it has already started the portrait's exit, so
                // only the list removal is left here.
                return x.CheckSetOut(ref unitList);
            }
        );
        foreach (BattleTurnUnitAction act in tDeleteMoveList)
        {
            this.objectActionList.Remove(act);
        }

        // 一番前の行動順を削除
        if (this.objectActionList.Count >= tUnitNum)
        {
            // If the strip is still full after the removals, the front portrait is destroyed at
            // once to make room.
            GameCore.instance.StartCoroutine(this.objectActionList[0].PlayOut(true));
            this.objectActionList.RemoveAt(0);
        }

        foreach (BattleTurnUnitAction act in this.objectActionList)
        {
            // Clears each portrait's claim so it can take at most one slot this turn.
            act.TurnStartInit();
        }

        // 次の行動順リストの変化チェックと移動
        int tSquareCnt = 0;
        foreach (GameBattleUnit battleUnit in unitList)
        {
            bool isOkSetNextMove = false;
            foreach (BattleTurnUnitAction act in this.objectActionList)
            {
                // The first portrait that is empty, or shows this unit and is unclaimed, slides to
                // the slot; a unit listed twice therefore claims two different portraits.
                Vector3 tTarPos = this.turnUnitPos[tSquareCnt];
                if(act.CheckIncludeNextTurnSetUnit(battleUnit, ref tTarPos))
                {
                    isOkSetNextMove = true;
                    break;
                }
            }

            // 新しく行動順に入った奴だけ値知ってテクスチャ等を上書きして移動
            if (!isOkSetNextMove)
            {
                // 新規追加
                BattleTurnUnitAction tAct = BattleTurnUnitAction.Create(this.turnParentObject, battleUnit);
                // No existing portrait matched, so a new one created from the prefab slides into
                // this slot.
                Vector3 tTarPos = this.turnUnitPos[tSquareCnt];
                tAct.PlayNextMove(ref tTarPos);
                this.objectActionList.Add(tAct);
            }

            tSquareCnt++;
            if (tSquareCnt >= tUnitNum)
            {
                break;
            }
        }

        // 先頭は次のターンで削除される状態にする
        if(this.objectActionList.Count > 0)
        {
            // The new front portrait is flagged so CheckSetOut removes it on the next turn.
            this.objectActionList[0].SetFirst();
        }
    }

    public void NextTrunScale()
    {
        // 次の行動順リスト
        int tUnitNum = this.turnUnitPos.Count;
        List<GameBattleUnit> unitList = BaseGameBattle.GetExecuteDecisionList(tUnitNum, false);

        int tSquareCnt = 0;
        foreach (GameBattleUnit battleUnit in unitList)
        {
            if (this.objectActionList[tSquareCnt] != null)
            {
                // The delay is (slots - index) × 0.1 s, so the last slot swaps first; with 5
                // slots, index 0 waits 0.5 s and index 4 waits 0.1 s.
                GameCore.instance.StartCoroutine(this.objectActionList[tSquareCnt].PlayNextScale(battleUnit, tUnitNum - tSquareCnt));
            }

            tSquareCnt++;
            if (tSquareCnt >= tUnitNum)
            {
                break;
            }
        }
    }
    #endregion
}
