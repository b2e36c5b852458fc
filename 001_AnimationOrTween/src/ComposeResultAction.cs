/*
 * Shows the outcome of an enhancement fusion by comparing two snapshots of one unit. The
 * UserUnitModel passed to Create is kept as the before state, and UserUnitModel.GetSelect() is
 * read as the after state. Create must call Init before UpdateUI, because every before value reads
 * beforeUserUnit. UpdateUI wires the OK and NG buttons, fills the level and experience gauges, the
 * stat rows, the power-up line and a caption chosen by GameValue.selectType. Stat deltas are after
 * minus before, and the experience left to the next level is computed once and cached.
 */
using UnityEngine;

//================================================================================================
// 強化合成結果
//================================================================================================
public class ComposeResultAction : UnitCommonAction
{
    //========================================================
    #region 作成処理

    private UserUnitModel beforeUserUnit;
    /// <summary>
    /// Cache for afterNeedExp; -1 means the value has not been computed yet.
    /// </summary>
    private int _afterNeedExp = -1;

    public static GameObject Create(GameObject parent, int depth, UserUnitModel unit)
    {
        GameObject go = GameView.CreateUIPanel<ComposeResultAction>("Compose/ComposeResult", parent, depth);
        ComposeResultAction action = go.GetComponent<ComposeResultAction>();
        // Init runs first so that beforeUserUnit is already set when UpdateUI reads it.
        action.Init(unit);
        action.InitDepth();
        action.UpdateUI();
        return go;
    }

    public void Init(UserUnitModel unit)
    {
        beforeUserUnit = unit;
    }

    #endregion
    //========================================================
    #region Property

    UserUnitModel afterUserUnit {
        get {
            // The currently selected unit, read as the state after fusion.
            return UserUnitModel.GetSelect();
        }
    }

    UserUnitModel selectUserUnit {
        get {
            // Alias of the before snapshot; the level formulas and master-data lookups below go
            // through it.
            return beforeUserUnit;
        }
    }

    GameObject Buttons {
        get {
            return CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Buttons");
        }
    }

    GameObject Status {
        get {
            return CustomGameObject.FindChild(TopAnchor, "Info/Status");
        }
    }

    GameObject Info {
        get {
            return CustomGameObject.FindChild(TopAnchor, "Info/Info");
        }
    }

    GameObject Units {
        get {
            return Objects;
        }
    }

    bool isSelectForMaterial {
        get {
            // True when any material id is still in the shared selection list.
            return GameValue.selectList.Count > 0;
        }
    }

    int afterMaxLv {
        get {
            // Uses the same formula as the material page, but afterPowerUpCount here is the after
            // unit's stored count. Example: normalLvMax 50, a count of 2 and an add-level of 5
            // give 60.
            return selectUserUnit.normalLvMax + afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel();
        }
    }

    int afterLvLimit {
        get {
            // Takes the smaller of the after unit's level and afterMaxLv, and is used as the level
            // for the after stat values.
            if(afterLv > afterMaxLv) {
                return afterMaxLv;
            }
            return afterLv;
        }
    }

    int getExp {
        get {
            // Always 0 here, so afterNeedExp works from the after unit's stored total experience
            // alone.
            int exp = 0;
            return exp;
        }
    }

    int afterLv {
        get {
            // The level the after unit actually holds, not one recomputed from experience.
            return afterUserUnit.lv;
        }
    }

    int afterNeedExp {
        get {
            // After the first read the value comes from the cache, so later changes to the unit
            // are not reflected by this instance.
            if(_afterNeedExp > -1) {
                return _afterNeedExp;
            }
            //検索用afterLv,Rare
            MasterLevelUnitModel nextlv = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 
                && x.rare == selectUserUnit.rare);
            //次のlvに必要な経験値
            int nextRareNeedExp = nextlv != null ? nextlv.needExp : 0; 
            // Subtracts the experience already gained within the current level from the next level
            // row's needExp. Example: the next row needs 200, total experience is 1150 and the
            // total at the current level is 1000, so 200 - 150 = 50. With no next row for this
            // rarity, needExp is 0.
            _afterNeedExp = nextRareNeedExp - (afterUserUnit.totalExp + getExp - MasterLevelUnitModel.GetTotalExpCastLv(afterLv,selectUserUnit.rare));
            return _afterNeedExp;
        }
    }

    int addPowerUp {
        get {
            // Power-ups gained by this fusion; this delta is passed to the GetLv stat methods for
            // the after values.
            int addPowerUp = afterUserUnit.powerUpCount - beforeUserUnit.powerUpCount;
            return addPowerUp;
        }
    }

    int addHp {
        get {
            // Each add property is after minus before for one bonus stat, and is 0 when the fusion
            // left that stat unchanged.
            int addHp = afterUserUnit.addHp - beforeUserUnit.addHp;
            return addHp;
        }
    }

    int addMp {
        get {
            int addMp = afterUserUnit.addMp - beforeUserUnit.addMp;
            return addMp;
        }
    }

    int addAtk {
        get {
            int addAtk = afterUserUnit.addAtk - beforeUserUnit.addAtk;
            return addAtk;
        }
    }

    int addDef {
        get {
            int addDef = afterUserUnit.addDef - beforeUserUnit.addDef;
            return addDef;
        }
    }

    int addSpd {
        get {
            int addSpd = afterUserUnit.addSpd - beforeUserUnit.addSpd;
            return addSpd;
        }
    }

    int addMat {
        get {
            int addMat = afterUserUnit.addMat - beforeUserUnit.addMat;
            return addMat;
        }
    }

    int addMdf {
        get {
            int addMdf = afterUserUnit.addMdf - beforeUserUnit.addMdf;
            return addMdf;
        }
    }

    //パワーアップ回数
    int afterPowerUpCount {
        get {
            int count = afterUserUnit.powerUpCount;
            return count;
        }
    }

    #endregion

    //========================================================
    #region UI描画

    public void UpdateUI()
    {
        UpdateConfirmButton();
        UpdateInfo();
        UpdateUnits();
        UpdateText();
    }

    /// <summary>
    /// 確認ボタンの更新
    /// </summary>
    public void UpdateConfirmButton()
    {
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonOK"), ActionOK, GameAudioController.eAudioClipType.SystemButton);
        GameView.UpdateButtonAction(CustomGameObject.FindChild(Buttons, "ButtonNG"), ActionNG, GameAudioController.eAudioClipType.SystemButton);
    }

    /// <summary>
    /// ユニット情報更新
    /// </summary>
    public void UpdateInfo()
    {
        //イラスト
        UISprite sprite = CustomGameObject.FindComponent<UISprite>(TopAnchor, "Unit");
        if(sprite != null) {
            // Shows the unit illustration, skipped if the Unit sprite is absent; MakePixelPerfect
            // resizes the sprite to the new image.
            sprite.atlas = selectUserUnit.uiAtlasFull;
            sprite.spriteName = selectUserUnit.masterUnit.unitSpriteName;
            sprite.MakePixelPerfect();
        }

        //ユニット基本情報
        CustomGameObject.FindChild(Info, "Name").GetComponent<UILabel>().text = selectUserUnit.name;
        // The experience-gain line of the detail window is hidden on this screen.
        CustomGameObject.FindChild(CustomGameObject.FindChild(BottomAnchor, "DetailWindow"), "GetExp").SetActive(false);
        //ユニットステータス情報
        if(afterMaxLv <= afterLv) {
            // Capped case: the need label reads max level, the value is emptied, the ExpBase gauge
            // is drawn empty and the AfterBase gauge is hidden.
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "最大Lvです";
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = "";
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
            CustomGameObject.FindChild(Info, "AfterBase").SetActive(false);
        } else {
            // Otherwise the label shows the next level number and the experience left, for example
            // Lv.21 with 50 to go.
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "Lv." + (afterLv + 1) + "まで";
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text =
                "あと" + afterNeedExp + "";
            // ExpBase first shows the before unit's progress within its current level.
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"),selectUserUnit.exp, selectUserUnit.nextLevel.needExp);
            // When the level rose, the before gauge is emptied and AfterBase is filled from the
            // row for the new next level, looked up the same way as in afterNeedExp; with needExp
            // 200 and 50 remaining it shows 150 of 200.
            if(selectUserUnit.lv < afterLv) {
                MasterLevelUnitModel masterLevelUnit = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 && x.rare == selectUserUnit.rare);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), masterLevelUnit.needExp - afterNeedExp, masterLevelUnit.needExp);
            } else {
                // At the same level, AfterBase shows progress against the before unit's next-level
                // requirement.
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), selectUserUnit.nextLevel.needExp - afterNeedExp,
                    selectUserUnit.nextLevel.needExp);
            }
        }
        // The level row compares the current level with afterLvLimit.
        UpdateSt(CustomGameObject.FindChild(Info, "LvSt"), selectUserUnit.lv, afterLvLimit);

        // In each stat row, before is the stat at the old level plus the old bonus, and after is
        // the stat at afterLvLimit with the power-up delta plus the after unit's bonus. Both
        // values use the before unit's GetLv methods.
        UpdateSt(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.GetLvHp(selectUserUnit.lv) + selectUserUnit.addHp, selectUserUnit.GetLvHp(afterLvLimit, addPowerUp) + afterUserUnit.addHp);
        UpdateSt(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.GetLvMp(selectUserUnit.lv) + selectUserUnit.addMp, selectUserUnit.GetLvMp(afterLvLimit, addPowerUp) + afterUserUnit.addMp);
        UpdateSt(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.GetLvAtk(selectUserUnit.lv) + selectUserUnit.addAtk, selectUserUnit.GetLvAtk(afterLvLimit, addPowerUp) + afterUserUnit.addAtk);
        UpdateSt(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.GetLvDef(selectUserUnit.lv) + selectUserUnit.addDef, selectUserUnit.GetLvDef(afterLvLimit, addPowerUp) + afterUserUnit.addDef);
        UpdateSt(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.GetLvMat(selectUserUnit.lv) + selectUserUnit.addMat, selectUserUnit.GetLvMat(afterLvLimit, addPowerUp) + afterUserUnit.addMat);
        UpdateSt(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.GetLvMdf(selectUserUnit.lv) + selectUserUnit.addMdf, selectUserUnit.GetLvMdf(afterLvLimit, addPowerUp) + afterUserUnit.addMdf);
        UpdateSt(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.GetLvSpd(selectUserUnit.lv) + selectUserUnit.addSpd, selectUserUnit.GetLvSpd(afterLvLimit, addPowerUp) + afterUserUnit.addSpd);
        // The Plus labels are cleared for every stat row.
        UpdatePlus(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.addHp, addHp);
        UpdatePlus(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.addMp, addMp);
        UpdatePlus(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.addAtk, addAtk);
        UpdatePlus(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.addDef, addDef);
        UpdatePlus(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.addMat, addMat);
        UpdatePlus(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.addMdf, addMdf);
        UpdatePlus(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.addSpd, addSpd);

        //パワーアップ、限界覚醒
        if (afterPowerUpCount > selectUserUnit.powerUpCount) {
            // When power-ups rose, the count is shown in yellow through NGUI colour tags, and the
            // max-level line shows the old max → normalLvMax + count × add-level, the same formula
            // as afterMaxLv.
            CustomGameObject.FindChild(Info,"PowerUp/value").GetComponent<UILabel>().text = "[FFFF00]" + afterPowerUpCount + "[-]/" + MasterDefineModel.GetPowerUpCountMax();
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + selectUserUnit.maxLv + " → " + (selectUserUnit.normalLvMax + afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel()) + ")";
        } else {
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = afterPowerUpCount + "/" + MasterDefineModel.GetPowerUpCountMax();
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + selectUserUnit.maxLv + ")";
        }
    }
    /// <summary>
    /// The before value is always written. After and st1 appear only when the value rose; an equal
    /// or lower value leaves After empty and st1 hidden.
    /// </summary>
    private void UpdateSt(GameObject obj, int before, int after) {
        CustomGameObject.FindChild(obj, "Before").GetComponent<UILabel>().text = before + "";
        if(before < after) {
            CustomGameObject.FindChild(obj, "st1").SetActive(true);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "[FFFF00]" + after + "[-]";
        } else {
            CustomGameObject.FindChild(obj, "st1").SetActive(false);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "";
        }
    }
    private void UpdatePlus(GameObject obj, int value, int plus) {
        // Clears the row's Plus label; the value arguments do not change the text.
        CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = "";
    }

    /// <summary>
    /// ユニット一覧の更新
    /// </summary>
    public void UpdateUnits()
    {
        //素材のスクロールパネル非表示
        ScrollPanel.SetActive(false);

    }

    void UpdateText()
    {
        GameObject composeText = CustomGameObject.FindChild(TopAnchor, "Text01");
        GameObject mainteText = CustomGameObject.FindChild(TopAnchor, "Text02");
        GameObject commiteText = CustomGameObject.FindChild(TopAnchor, "Text03");
        // Text02 is hidden first and shown again only in the fallback branch, while Text01 and
        // Text03 are only ever switched on here. Missing objects are skipped.
        if(mainteText != null) {
            mainteText.SetActive(false);
        }

        // selectType picks the caption: Compose shows Text01, CommitmentUp shows Text03, and any
        // other value shows Text02.
        if(GameValue.selectType == (int)ComposeController.SelectBaseType.Compose) {
            if(composeText != null) {
                composeText.SetActive(true);
            }
        } else if(GameValue.selectType == (int)ComposeController.SelectBaseType.CommitmentUp) {
            if(commiteText != null) {
                commiteText.SetActive(true);
            }
        } else {
            if(mainteText != null) {
                mainteText.SetActive(true);
            }
        }
    }

    public void ActionNG() {
        // NG returns to material selection; the coroutine runs on GameCore.instance rather than on
        // this panel.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Material());
    }

    public void ActionOK() {
        // OK returns to base selection, the same target as the back method below.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Base());
    }

    #endregion

    public override  string GetTitleName(){ return "強化合成結果"; }
    public override  string GetBackContollerName(){ return "Compose"; }
    public override  string GetBackMethodName(){ return "Base"; }
}
