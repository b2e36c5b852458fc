/*
 * Drives the material-selection page for enhancement fusion: it lists the player's units, toggles
 * each tapped unit in and out of the shared GameValue.selectList, and shows a preview of the
 * result. The preview labels are recomputed from that list on every redraw through a chain of
 * properties. getExp sums material experience, afterLv turns the base unit's total experience plus
 * getExp into a level, afterPowerUpCount and afterMaxLv give the new cap, and afterLvLimit takes
 * the smaller of the two. Only the four label references are cached, so each redraw reads the
 * current selection and the currently selected base unit.
 */
using System.Collections.Generic;
using UnityEngine;

//================================================================================================
// 
/// <summary>
/// 強化合成の素材選択画面
/// </summary>
//
//================================================================================================
public class ComposeMaterialPageAction : UnitPageCommonAction
{
    /// <summary>
    /// Backing fields for the value labels, filled on first use by the Text1Label to Text4Label
    /// getters.
    /// </summary>
    private UILabel _Text1Label;
    private UILabel _Text2Label;
    private UILabel _Text3Label;
    private UILabel _Text4Label;

    public static GameObject Create(GameObject parent, int depth)
    {
        // UpdateUI calls InitDepth again after InitPage, so the depth is set both before and after
        // the page content is built.
        GameObject gameObject = GameView.CreateUIPanel<ComposeMaterialPageAction>("Unit/UnitPage", parent, depth);
        ComposeMaterialPageAction action = gameObject.GetComponent<ComposeMaterialPageAction>();
        action.InitDepth();
        action.UpdateUI();

        return gameObject;
    }

    protected override string prefix { get { return "compose_material_unit"; } }

    public void UpdateUI()
    {
        // Hides the party panel and shows the material window, which holds the decision Button and
        // the Text1 to Text4 labels used below.
        Party.SetActive(false);
        ComposeMaterialWindow.SetActive(true);

        // 決定ボタン
        GameView.UpdateButtonAction(CustomGameObject.FindChild(ComposeMaterialWindow, "Button"), actionDicision, GameAudioController.eAudioClipType.SystemButton);

        // 詳細欄
        UpdateDetailWindow();

        // ステータス
        UpdateNowPageList();

        // ページ初期化
        InitPage();

        // 深さ調整
        InitDepth();

        // Reload2 fills only the four preview labels, because UpdateNowPageList above has already
        // drawn the unit list.
        Reload2();
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 決定が押された
    /// </summary>
    //------------------------------------------------------------------------------------------
    public void actionDicision() {
        // The coroutine runs on GameCore.instance rather than on this panel, so it is not tied to
        // this panel's lifetime while the screen changes.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Info());
    }

    private UILabel Text1Label {
        get {
            // The label is found once under ComposeMaterialWindow and cached, and later reads
            // reuse the reference; Text2 to Text4 follow the same pattern with their own child
            // paths.
            if(_Text1Label == null) {
                _Text1Label = CustomGameObject.FindChild(ComposeMaterialWindow, "Text1/value").GetComponent<UILabel>();
            }
            return _Text1Label;
        }
    }
    private UILabel Text2Label {
        get {
            if(_Text2Label == null) {
                _Text2Label = CustomGameObject.FindChild(ComposeMaterialWindow, "Text2/value").GetComponent<UILabel>();
            }
            return _Text2Label;
        }
    }
    private UILabel Text3Label {
        get {
            if(_Text3Label == null) {
                _Text3Label = CustomGameObject.FindChild(ComposeMaterialWindow, "Text3/value").GetComponent<UILabel>();
            }
            return _Text3Label;
        }
    }
    private UILabel Text4Label {
        get {
            if(_Text4Label == null) {
                _Text4Label = CustomGameObject.FindChild(ComposeMaterialWindow, "Text4/value").GetComponent<UILabel>();
            }
            return _Text4Label;
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 描画更新
    /// </summary>
    //------------------------------------------------------------------------------------------
    void Reload() {
        // Shows the selected count over a fixed 10, so three materials read 3/10; the level label
        // pairs the current level with afterLvLimit, for example 12 → 20.
        Text1Label.text = GameValue.selectList.Count + "/" + 10;
        Text2Label.text = getExp + "";
        Text3Label.text = selectUserUnit.lv + " → " + afterLvLimit;
        Text4Label.text = getConsumeGold + "";
        // Unlike Reload2, this also redraws the unit list.
        UpdateNowPageList();
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 描画更新(下部のアイテムリスト以外を再描画)
    /// </summary>
    //------------------------------------------------------------------------------------------
    void Reload2() {
        // Sets the same label text as Reload but leaves the list alone, so toggling a material
        // refreshes only the tapped cell (see ActionUnitSelect).
        Text1Label.text = GameValue.selectList.Count + "/" + 10;
        Text2Label.text = getExp + "";
        Text3Label.text = selectUserUnit.lv + " → " + afterLvLimit;
        Text4Label.text = getConsumeGold + "";
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 選択中ユーザーユニットモデルを返します。
    /// </summary>
    //------------------------------------------------------------------------------------------
    UserUnitModel selectUserUnit {
        get {
            // Read on every access, so each preview value follows whichever unit UserUnitModel
            // currently marks as selected.
            return UserUnitModel.GetSelect();
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 素材選択後のパワーアップ数
    /// </summary>
    //------------------------------------------------------------------------------------------
    int afterPowerUpCount {
        get {
            // Starts from the base unit's own count. Each selected material with the same
            // masterUnitId adds 1 plus its own count, while missing ids and materials of another
            // unit add nothing. Example: a base with 2 and same-unit materials with 0 and 3 gives
            // 2+1+0+1+3 = 7, which is then clamped to the defined maximum, for example 5.
            int count = selectUserUnit.powerUpCount;
            foreach(int userUnitId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if(userUnit != null) {
                    if (userUnit.masterUnitId == selectUserUnit.masterUnitId) {
                        count = count + 1 + userUnit.powerUpCount;
                    }
                }
            }
            if(count > MasterDefineModel.GetPowerUpCountMax()) {
                count = MasterDefineModel.GetPowerUpCountMax();
            }
            return count;
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 素材選択後の最大レベル
    /// </summary>
    //------------------------------------------------------------------------------------------
    int afterMaxLv {
        get {
            // Example: normalLvMax 50, afterPowerUpCount 2 and an add-level of 5 give 50 + 2 × 5 =
            // 60.
            return selectUserUnit.normalLvMax + afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel();
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 素材選択後の最大レベルと比べて小さい方のレベルを返します。
    /// </summary>
    //------------------------------------------------------------------------------------------
    int afterLvLimit {
        get {
            // Takes the smaller of afterLv and afterMaxLv, so a level of 65 from experience
            // against a cap of 60 shows 60.
            if(afterLv > afterMaxLv) {
                return afterMaxLv;
            }
            return afterLv;
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 素材選択後のレベル
    /// </summary>
    //------------------------------------------------------------------------------------------
    int afterLv {
        get {
            // Gives the level reached by the base unit's total experience plus the material
            // experience, looked up for the base unit's rarity; the cap is not applied here.
            return MasterLevelUnitModel.GetLvCastTotalExp(selectUserUnit.totalExp + getExp, selectUserUnit.rare);
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 素材に選択しているユニットから得られる経験値。
    /// </summary>
    //------------------------------------------------------------------------------------------
    int getExp {
        get {
            int exp = 0;
            // Each material's experience is computed against the base unit's element, so the same
            // material can give different amounts to different bases. Ids with no matching unit
            // are skipped, and an empty selection gives 0.
            foreach(int userUnitId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if(userUnit != null) {
                    exp += userUnit.GetFusionExp(selectUserUnit.element);
                }
            }
            return exp;
        }
    }

    //------------------------------------------------------------------------------------------
    /// <summary>
    /// 素材に選択しているユニットを消費するのに消費するゴールドを算出して返します。 
    /// </summary>
    //------------------------------------------------------------------------------------------
    int getConsumeGold {
        get {
            int consumeGold = 0;
            // Sums each found material's fusion gold, also priced by the base unit's element; the
            // total is 0 when nothing is selected.
            foreach(int userUnitId in GameValue.selectList) {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if(userUnit != null) {
                    consumeGold += userUnit.GetFusionGold(selectUserUnit.element);
                }
            }
            return consumeGold;
        }
    }

    public override GameObject CreateData(int id, int index)
    {
        // Creates a material cell inside the unit panel for this index and names it Unit plus the
        // index.
        GameObject obj = ComposeMaterialDollAction.Create(GetUnitPanel(index), id, 0, 0);
        obj.name = "Unit" + index;
        return obj;
    }

    public override void LoadData(GameObject obj, int id)
    {
        // Refreshes an existing cell for a new id and reuses the object.
        obj.GetComponent<ComposeMaterialDollAction>().Load(id);
    }

    public override void ActionUnitSelect(object param)
    {
        UserUnitModel userUnit = param as UserUnitModel;
        // Works as a toggle. A selected unit is removed whatever its state, and an unselected unit
        // is added only if isFusionMaterial is set; otherwise the method returns with no redraw.
        if(GameValue.selectList.Contains(userUnit.id)) {
            GameValue.selectList.Remove(userUnit.id);
        } else {
            if(userUnit.isFusionMaterial) {
                GameValue.selectList.Add(userUnit.id);
            }else{
                return;
            }
        }

        // Only the labels and the tapped cell are redrawn: the cell's index in sortUnits is found
        // by id, and that cell's object is reloaded so its selected look updates.
        Reload2();

        int index = sortUnits.FindIndex(x => x.id == userUnit.id);
        LoadData(GetUnitObject(index), userUnit.id);
    }

    public override void ActionUnitSelectLong(object param)
    {
        UserUnitModel userUnit = param as UserUnitModel;
        // A long press opens the unit detail screen instead of toggling the selection.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail2(userUnit));
    }

    /// <summary>
    /// Returns the title text plus the controller and method names (Compose and Info) handed back
    /// to the base class.
    /// </summary>
    public override string GetTitleName(){ return "強化合成 素材選択"; }
    public override string GetBackContollerName(){ return "Compose"; }
    public override string GetBackMethodName(){ return "Info"; }
}
