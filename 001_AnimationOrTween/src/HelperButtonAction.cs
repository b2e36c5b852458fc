/*
 * Shows one helper unit as a button in the helper selection list, or as the chosen helper on the
 * confirm screen. The static factories create or copy the prefab, attach this component and store
 * index, the unit's position in GameUnitModel.GetHelpers(). Generate and CreateForConfirm also
 * draw it, while GenerateForOrigin and GenerateForCopy leave drawing to the caller, for example
 * through UpdateAsyncUI. Tapping the unit figure opens its detail screen, and tapping the whole
 * row picks the helper and moves to dungeon confirmation; both store index in
 * GameValue.selectHelper.
 */
using System.Collections;
using UnityEngine;

public class HelperButtonAction : BaseHelperButtonAction
{
    //生成位置
    //PartyOrderWindowの場合はPlayerInfoAction.selectParty
    //それ以外の場合は表示位置
    protected int index = -1;

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static GameObject Generate(GameObject parent, int index)
    {
        GameObject obj = GameView.CreateParts(PrefabName, parent);
        obj.AddComponent<HelperButtonAction>();
        obj.GetComponent<HelperButtonAction>().Setting(index);
        obj.GetComponent<HelperButtonAction>().UpdateUI();
        obj.GetComponent<HelperButtonAction>().FriendPointShow(true);
        return obj;
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static GameObject GenerateForOrigin(GameObject parent, int index)
    {
        // Only creates the button and stores index; nothing is drawn until UpdateUI or
        // UpdateAsyncUI runs, as HelperListAction.UpdateListAsync does.
        GameObject obj = GameView.CreateParts(PrefabName, parent);
        obj.AddComponent<HelperButtonAction>();
        obj.GetComponent<HelperButtonAction>().Setting(index);
        return obj;
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="resources"></param>
    /// <param name="parent"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static GameObject GenerateForCopy(GameObject resources, GameObject parent, int index)
    {
        // Copies the ButtonHelper child of resources instead of loading the prefab, and like
        // GenerateForOrigin it does not draw.
        GameObject obj = GameView.Copy(CustomGameObject.FindChild(resources, "ButtonHelper"), parent);
        obj.AddComponent<HelperButtonAction>();
        obj.GetComponent<HelperButtonAction>().Setting(index);
        return obj;
    }

    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public static GameObject CreateForConfirm(GameObject parent, int index)
    {
        // A negative index, such as -1, yields null and creates nothing.
        if (index < 0) return null;
        GameObject obj = GameView.CreateParts(PrefabName, parent);
        obj.AddComponent<HelperButtonAction>();
        obj.GetComponent<HelperButtonAction>().Setting(index);
        obj.GetComponent<HelperButtonAction>().UpdateConfirmUI();
        obj.GetComponent<HelperButtonAction>().FriendPointShow(true);
        return obj;
    }

    protected GameUnitModel gameUnit
    {
        get
        {
            // Fetches the helper list again on every read, and each UI method reads this several
            // times.
            return GameUnitModel.GetHelpers()[this.index];
        }
    }

    /// <summary>
    /// 値を設定する
    /// </summary>
    /// <param name="index"></param>
    public void Setting(int index)
    {
        this.index = index;
    }

    /// <summary>
    /// UIの表示更新
    /// </summary>
    public virtual void UpdateConfirmUI()
    {
        GameObject unitDoll = HelperDollAction.Create(this.UnitDollPosObj, this.index, 0, 0);
        this.PlayerNameLabel.text = this.gameUnit.playerName;
        this.SetUnitStatus(this.gameUnit);

        // The confirm view uses a fixed Y of -120 instead of the row-based position, and wires
        // only the unit figure to a tap, not the whole row.
        CustomGameObject.SetPositionY(this.gameObject, -120);
        SetFirnd(this.gameUnit);

        UnitDollAction doll = unitDoll.GetComponent<UnitDollAction>();
        if (doll != null)
        {
            GameView.UpdateButtonAction(doll.buttonObject, new GameCore.CallbackAndParam(this.ActionFrame), this.gameUnit, 1);
        }
    }

    /// <summary>
    /// UIの表示更新
    /// </summary>
    public virtual void UpdateUI()
    {
        GameObject unitDoll = HelperDollAction.Create(this.UnitDollPosObj, this.index, 0, 0);
        this.PlayerNameLabel.text = this.gameUnit.playerName;
        this.SetUnitStatus(this.gameUnit);
        SetFirnd(this.gameUnit);

        // Uses the same row layout as the other list buttons: index 3 with height 100 lands at
        // startPos - 330.
        CustomGameObject.SetPositionY(this.gameObject, startPos - (this.index) * (this.height + 10));

        UnitDollAction doll = unitDoll.GetComponent<UnitDollAction>();
        if (doll != null)
        {
            GameView.UpdateButtonAction(doll.buttonObject, new GameCore.CallbackAndParam(this.ActionFrame), this.gameUnit, 1);
        }

        GameView.UpdateButtonAction(this.gameObject, new GameCore.CallbackAndParam(this.Action), this.gameUnit, 1);
    }

    //UIの表示更新(Async)
    public IEnumerator UpdateAsyncUI()
    {
        GameObject unitDoll = HelperDollAction.Create(this.UnitDollPosObj, this.index, 0, 0);
        // Each yield null pauses until the next frame, so the figure, name, status and placement
        // are spread over four frames.
        yield return null;
        this.PlayerNameLabel.text = this.gameUnit.playerName;
        yield return null;
        this.SetUnitStatus(this.gameUnit);
        SetFirnd(this.gameUnit);
        yield return null;
        CustomGameObject.SetPositionY(this.gameObject, startPos - (this.index) * (this.height + 10));

        UnitDollAction doll = unitDoll.GetComponent<UnitDollAction>();
        if (doll != null)
        {
            GameView.UpdateButtonAction(doll.buttonObject, new GameCore.CallbackAndParam(this.ActionFrame), this.gameUnit, 1);
        }

        GameView.UpdateButtonAction(this.gameObject, new GameCore.CallbackAndParam(this.Action), this.gameUnit, 1);
    }

    /// <summary>
    /// アクション
    /// </summary>
    public virtual void ActionFrame(object param)
    {
        GameValue.selectHelper = this.index;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(this.gameUnit));
    }

    /// <summary>
    /// アクション
    /// </summary>
    public virtual void Action(object param)
    {
        // Picking a row records index as the chosen helper, whereas HelperHeaderButton and
        // HelperListAction.Action store -1.
        GameValue.selectHelper = this.index;
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<WorldController>().DungeonConfirm());
    }
}
