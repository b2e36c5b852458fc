/*
 * Previews the result of an enhancement composition before it is confirmed. The base unit comes
 * from UserUnitModel.GetSelect and the material ids from GameValue.selectList; each derived
 * property rescans that list, skipping ids that Find cannot resolve, to total the experience,
 * gold, stat additions and same-unit power-up counts. afterLv and afterNeedExp are computed on
 * their first read and then kept. Create calls InitDepth, then UpdateUI fills the level,
 * experience bar, before/after stats and power-up labels and builds ten material slots. ActionOK
 * moves to Confirm only with a selection and enough gold; tapping a slot returns to material
 * selection.
 */
using UnityEngine;

public class ComposeInfoAction : UnitCommonAction
{
    /// <summary>
    /// Cached results, where -1 means not yet computed. Once set they are never recomputed, so a
    /// change to selectList after the first read does not show up in them.
    /// </summary>
    int _afterLv = -1;
    int _afterNeedExp = -1;


    public ComposeInfoAction()
    {
        
    }

    /// <summary>
    /// Turns off mission-clear handling on the shared GameManager when this component wakes.
    /// </summary>
    protected override void Awake()
    {
        SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
    }

    public static GameObject Create(GameObject parent, int depth)
    {
        GameObject obj = GameView.CreateUIPanel<ComposeInfoAction>("Compose/ComposeInfo", parent, depth);
        obj.GetComponent<ComposeInfoAction>().InitDepth();
        obj.GetComponent<ComposeInfoAction>().UpdateUI();
        return obj;
    }

    UserUnitModel selectUserUnit { get { return UserUnitModel.GetSelect(); } }
    GameObject Status { get { return CustomGameObject.FindChild(TopAnchor, "Info/Status"); } }
    GameObject Info { get { return CustomGameObject.FindChild(TopAnchor, "Info/Info"); } }

    GameObject Units { get { return Objects; } }

    /// <summary>
    /// True when at least one id is selected, even if none of those ids resolves to a unit.
    /// </summary>
    bool isSelectForMaterial { get { return 0 < GameValue.selectList.Count; } }
    /// <summary>
    /// Level cap after composition, using the clamped afterPowerUpCount. For example, normalLvMax
    /// 50, a count of 2 and 5 levels per count give 60. afterLvLimit then clamps afterLv to this
    /// cap, so a reachable level of 63 becomes 60.
    /// </summary>
    int afterMaxLv { get { return selectUserUnit.normalLvMax + afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel(); } }
    int afterLvLimit { get { return (afterLv > afterMaxLv) ? afterMaxLv : afterLv; } }
    public int getExp
    {
        get
        {
            // Experience is valued against the base unit's element, so the same materials can
            // total differently for a different base.
            int getExp = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    getExp += userUnit.GetFusionExp(selectUserUnit.element);
                }
            }
            return getExp;
        }
    }
    public int getTotalPlus
    {
        get
        {
            int totalPlus = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    totalPlus += userUnit.totalAdd;
                }
            }
            return totalPlus;
        }
    }
    public int consumeGold
    {
        get
        {
            // Gold is summed per material against the base unit's element; ActionOK compares this
            // total with the player's gold.
            int consumeGold = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    consumeGold += userUnit.GetFusionGold(selectUserUnit.element);
                }
            }
            return consumeGold;
        }
    }

    int afterLv
    {
        get
        {
            // Converts the base's total experience plus getExp into a level for the base's rarity,
            // then caches that level.
            if (_afterLv == -1)
            {
                _afterLv = MasterLevelUnitModel.GetLvCastTotalExp(selectUserUnit.totalExp + getExp, selectUserUnit.rare);
            }
            return _afterLv;
        }
    }

    int afterNeedExp
    {
        get
        {
            if (_afterNeedExp > -1)
            {
                return _afterNeedExp;
            }

            // Remaining experience to reach afterLv + 1 is that level's needExp minus the progress
            // already made inside afterLv. For example, needExp 100, a total of 1250 after
            // composition and 1200 needed to reach afterLv give 100 - 50 = 50. When there is no
            // row for the next level, needExp counts as 0, so the result is zero or negative.
            var masterLevelUnit = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 && x.rare == selectUserUnit.rare);

            int afterExp = (masterLevelUnit != null) ? masterLevelUnit.needExp : 0;

            _afterNeedExp = afterExp - (selectUserUnit.totalExp + getExp - MasterLevelUnitModel.GetTotalExpCastLv(afterLv, selectUserUnit.rare));
            return _afterNeedExp;
        }
    }

    int addPowerUp
    {
        get
        {
            // Only materials with the base's masterUnitId count, each adding 1 plus its own
            // powerUpCount; two matching materials with counts 0 and 2 give 1 + 0 + 1 + 2 = 4.
            // Unlike afterPowerUpCount, this sum excludes the base's own count and is not clamped.
            int addPowerUpCount = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null && userUnit.masterUnitId == selectUserUnit.masterUnitId)
                {
                    addPowerUpCount += 1;
                    addPowerUpCount += userUnit.powerUpCount;
                }
            }
            return addPowerUpCount;
        }
    }

    int addHp
    {
        get
        {
            // Sums addHp over each resolved material; the add properties that follow use the same
            // pattern for their own stat.
            int addHp = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addHp += userUnit.addHp;
                }
            }
            return addHp;
        }
    }

    int addMp
    {
        get
        {
            int addMp = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addMp += userUnit.addMp;
                }
            }
            return addMp;
        }
    }

    int addAtk
    {
        get
        {
            int addAtk = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addAtk += userUnit.addAtk;
                }
            }
            return addAtk;
        }
    }

    int addDef
    {
        get
        {
            int addDef = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addDef += userUnit.addDef;
                }
            }
            return addDef;
        }
    }

    int addSpd
    {
        get
        {
            int addSpd = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addSpd += userUnit.addSpd;
                }
            }
            return addSpd;
        }
    }

    int addMat
    {
        get
        {
            int addMat = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addMat += userUnit.addMat;
                }
            }
            return addMat;
        }
    }

    int addMdf
    {
        get
        {
            int addMdf = 0;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null)
                {
                    addMdf += userUnit.addMdf;
                }
            }
            return addMdf;
        }
    }

    int afterPowerUpCount
    {
        get
        {
            // Starts from the base's own count, adds the same per-material amount as addPowerUp,
            // then clamps to the master maximum. For example, a base count of 1 plus 4 with a
            // maximum of 3 gives 3.
            int powerUpCount = selectUserUnit.powerUpCount;
            foreach (int userUnitId in GameValue.selectList)
            {
                UserUnitModel userUnit = UserUnitModel.Find(x => x.id == userUnitId);
                if (userUnit != null && userUnit.masterUnitId == selectUserUnit.masterUnitId)
                {
                    powerUpCount += 1;
                    powerUpCount += userUnit.powerUpCount;
                }
            }

            if (powerUpCount > MasterDefineModel.GetPowerUpCountMax())
            {
                powerUpCount = MasterDefineModel.GetPowerUpCountMax();
            }

            return powerUpCount;
        }
    }

    public void UpdateUI()
    {
        UpdateInfo();
        UpdateUnits();
    }

    public void UpdateInfo()
    {
        //ユニット
        GameObject unitImgObj = CustomGameObject.FindChild(TopAnchor, "Info/UnitPos");
        DefaultDollAction.CreateNonPartyLabel(unitImgObj, selectUserUnit.id, 0, 0);

        //名前
        CustomGameObject.FindChild(Info, "Name").GetComponent<UILabel>().text = selectUserUnit.name;

        //獲得経験値
        CustomGameObject.FindChild(CustomGameObject.FindChild(BottomAnchor, "DetailWindow"), "GetExp/value").GetComponent<UILabel>().text = getExp.ToString();

        //経験値
        if (afterMaxLv <= afterLv)
        {
            // At or past the new cap, the panel shows the max-level text, empties the experience
            // bar and hides the after-bar; afterLv is compared here without clamping.
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "最大Lvです";
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = string.Empty;
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
            CustomGameObject.FindChild(Info, "AfterBase").SetActive(false);
        }
        else
        {
            // Below the cap, it labels the next level and shows the remaining experience from
            // afterNeedExp.
            CustomGameObject.FindChild(Info, "NeedExp/lv").GetComponent<UILabel>().text = "Lv." + (afterLv + 1) + "まで";
            CustomGameObject.FindChild(Info, "NeedExp/value").GetComponent<UILabel>().text = "あと" + afterNeedExp + "";

            // ExpBase first shows the current progress toward the base's next level.
            GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), selectUserUnit.exp, selectUserUnit.nextLevel.needExp);
            
            // When composition gains a level, ExpBase is emptied and AfterBase shows progress
            // inside the target level: with needExp 100 and afterNeedExp 30 it fills 70 of 100.
            // Without a level gain, AfterBase measures against the current next level's needExp
            // instead.
            if (selectUserUnit.lv < afterLv)
            {
                var masterLevelUnit = MasterLevelUnitModel.Find(x => x.level == afterLv + 1 && x.rare == selectUserUnit.rare);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "ExpBase"), 0, 1);
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), masterLevelUnit.needExp - afterNeedExp, masterLevelUnit.needExp);
            }
            else
            {
                GameView.UpdateSlider(CustomGameObject.FindChild(Info, "AfterBase"), selectUserUnit.nextLevel.needExp - afterNeedExp, selectUserUnit.nextLevel.needExp);
            }
        }


        //レベル
        UpdateSt(CustomGameObject.FindChild(Info, "LvSt"), selectUserUnit.lv, afterLvLimit);

        //ステータス数値
        int balance = selectUserUnit.totalAdd + getTotalPlus;
        // Each stat pairs two values. The before value is the level stat at the current level with
        // no power-up, plus the base's existing addition. The after value is the level stat at
        // afterLvLimit with addPowerUp, plus CalcAddUnitParam of that stat and balance, where
        // balance is the base's totalAdd plus the materials' totalAdd. The same pattern repeats
        // for all seven stats.
        int after = selectUserUnit.GetLvHp(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.GetLvHp(selectUserUnit.lv, 0) + selectUserUnit.addHp, after + selectUserUnit.CalcAddUnitParam(after, balance));

        after = selectUserUnit.GetLvMp(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.GetLvMp(selectUserUnit.lv, 0) + selectUserUnit.addMp, after + selectUserUnit.CalcAddUnitParam(after, balance));

        after = selectUserUnit.GetLvAtk(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.GetLvAtk(selectUserUnit.lv, 0) + selectUserUnit.addAtk, after + selectUserUnit.CalcAddUnitParam(after, balance));

        after = selectUserUnit.GetLvDef(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.GetLvDef(selectUserUnit.lv, 0) + selectUserUnit.addDef, after + selectUserUnit.CalcAddUnitParam(after, balance));

        after = selectUserUnit.GetLvMat(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.GetLvMat(selectUserUnit.lv, 0) + selectUserUnit.addMat, after + selectUserUnit.CalcAddUnitParam(after, balance));

        after = selectUserUnit.GetLvMdf(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.GetLvMdf(selectUserUnit.lv, 0) + selectUserUnit.addMdf, after + selectUserUnit.CalcAddUnitParam(after, balance));

        after = selectUserUnit.GetLvSpd(afterLvLimit, addPowerUp);
        UpdateSt(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.GetLvSpd(selectUserUnit.lv, 0) + selectUserUnit.addSpd, after + selectUserUnit.CalcAddUnitParam(after, balance));
        UpdatePlus(CustomGameObject.FindChild(Status, "HpSt"), selectUserUnit.addHp, addHp);
        UpdatePlus(CustomGameObject.FindChild(Status, "MpSt"), selectUserUnit.addMp, addMp);
        UpdatePlus(CustomGameObject.FindChild(Status, "AtkSt"), selectUserUnit.addAtk, addAtk);
        UpdatePlus(CustomGameObject.FindChild(Status, "DefSt"), selectUserUnit.addDef, addDef);
        UpdatePlus(CustomGameObject.FindChild(Status, "MatSt"), selectUserUnit.addMat, addMat);
        UpdatePlus(CustomGameObject.FindChild(Status, "MdfSt"), selectUserUnit.addMdf, addMdf);
        UpdatePlus(CustomGameObject.FindChild(Status, "SpdSt"), selectUserUnit.addSpd, addSpd);

        // The power-up value turns yellow, and LvDetail shows the old cap → the new cap, only when
        // composition raises the count; the new cap uses the same formula as afterMaxLv.
        if (afterPowerUpCount > selectUserUnit.powerUpCount)
        {
            // [FFFF00]…[-] is NGUI colour markup that renders the number in yellow.
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = "[FFFF00]" + afterPowerUpCount + "[-]/" + MasterDefineModel.GetPowerUpCountMax();
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + selectUserUnit.maxLv + " → " + (selectUserUnit.normalLvMax + afterPowerUpCount * MasterDefineModel.GetPowerUpCountAddLevel()) + ")";
        }
        else
        {
            CustomGameObject.FindChild(Info, "PowerUp/value").GetComponent<UILabel>().text = afterPowerUpCount + "/" + MasterDefineModel.GetPowerUpCountMax();
            CustomGameObject.FindChild(Info, "LvDetail").GetComponent<UILabel>().text = "(MAX LV." + selectUserUnit.maxLv + ")";
        }

        UpdateBottomDetailUI();
    }

    public void UpdateBottomDetailUI()
    {
        GameObject obj = CustomGameObject.FindChild(BottomAnchor, "DetailWindow");

        // Nothing more happens if Create returns null; otherwise this action is handed to the
        // window.
        BottomDetailWindow detailWindow = BottomDetailWindow.Create(obj);
        if (detailWindow != null)
        {
            detailWindow.SetDetailUI(this);
        }
    }

    /// <summary>
    /// Before is always shown. After is shown in yellow with the st1 marker only when it is
    /// strictly greater, so an equal or lower value hides both. For example, 120 → 135 shows 135,
    /// while 120 → 120 shows only 120.
    /// </summary>
    void UpdateSt(GameObject obj, int before, int after)
    {
        CustomGameObject.FindChild(obj, "Before").GetComponent<UILabel>().text = before + "";
        if (before < after)
        {
            CustomGameObject.FindChild(obj, "st1").SetActive(true);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "[FFFF00]" + after + "[-]";
        }
        else
        {
            CustomGameObject.FindChild(obj, "st1").SetActive(false);
            CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// Only empties the row's Plus label.
    /// </summary>
    void UpdatePlus(GameObject obj, int value, int plus)
    {
        CustomGameObject.FindChild(obj, "Plus").GetComponent<UILabel>().text = string.Empty;
    }

    public void UpdateUnits()
    {
        // Always builds ten slots; indexes past the end of the selection get id -1.
        for (int i = 0; i < 10; i++)
        {
            UserUnitModel userUnit = GameValue.selectList.Count <= i ? null
                : UserUnitModel.Find(x => x.id == GameValue.selectList[i]);
            // Lays the slots out in two rows of five, 120 apart horizontally and 200 apart
            // vertically: i = 7 gives x = -240 + 2 × 120 = 0 and y = 60 - 200 = -140.
            GameObject action = ComposeInfoMaterialDollAction.CreateForMatetial(Objects, userUnit == null ? -1 : userUnit.id, -240 + i % 5 * 120, 60 + -200 * (i / 5));
            action.name = "Unit" + i;

            UnitDollAction unitDollAction = action.GetComponent<UnitDollAction>();
            if (unitDollAction != null)
            {
                // Lets a drag that starts on a slot button move the scroll view, while a tap on
                // the button runs ActionNG.
                unitDollAction.buttonObject.AddComponent<UIDragScrollView>();
                unitDollAction.buttonObject.GetComponent<UIDragScrollView>().scrollView = scrollView;
                GameView.UpdateButtonAction(unitDollAction.buttonObject, ActionNG, 1);
            }
        }

        var grid = ScrollGrid;
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// Reached from any slot tap; reopens material selection.
    /// </summary>
    public void ActionNG()
    {
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Material());
    }
    public void ActionOK()
    {
        // Returns without any message when nothing is selected or when the gold total exceeds the
        // player's gold. Equal amounts proceed, so a cost of 500 with 500 gold moves on to
        // Confirm.
        if (!isSelectForMaterial)
        {
            return;
        }

        int cost = consumeGold;
        int gold = UserModel.myUser.gameMoney;
        if (cost > gold)
        {
            return;
        }
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ComposeController>().Confirm());
    }

    public override string GetTitleName()
    {
        return "強化合成 確認";
    }

    public override string GetBackContollerName()
    {
        return "Compose";
    }

    public override string GetBackMethodName()
    {
        return "Base";
    }
}
