/*
 * Runs the confirmation screen of skill inheritance, where the player picks which skills the base
 * unit keeps from its current skills, its main job's skills and the material unit's skills. The
 * three lists are joined into allSkills, and an index into that list identifies a button, its grid
 * and its selection; these indices stay valid only while the lists do not change. selectIndex
 * holds chosen positions, fixedIndex holds positions locked by InitFixedIndex, and selectSkills
 * holds chosen skill ids, with GameValue.selectList mirroring those ids. Each tap updates these
 * stores, then redraws the list colours, the bottom detail window and the result slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SkillExtendInfoAction : CommonUIAction
{
    /// <summary>
    /// Positions in allSkills that are chosen, in the order they were chosen. The result window
    /// fills its slots in this order.
    /// </summary>
    List<int> selectIndex = new List<int>();
    /// <summary>
    /// Positions that can never be deselected; filled only by InitFixedIndex.
    /// </summary>
    List<int> fixedIndex = new List<int>();
    /// <summary>
    /// Skill ids already chosen, used to stop the same skill being picked again from another
    /// section.
    /// </summary>
    List<int> selectSkills = new List<int>();

    protected override void Awake()
    {
        // Clears GameManager's mission-clear flag when the component wakes, before Create runs its
        // setup.
        GameManager.Instance.isEnableMissionClear = false;
    }

    private GameObject InfoObj
    {
        get
        {
            return CustomGameObject.FindChild(TopAnchor, "Info");
        }
    }

    private UIGrid BaseSkillNowGrid
    {
        get
        {
            return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects01");
        }
    }

    private UIGrid BaseSkillJobGrid
    {
        get
        {
            return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects02");
        }
    }

    private UIGrid MaterialSkillGrid
    {
        get
        {
            return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects03");
        }
    }

    private GameObject ResultWindow
    {
        get
        {
            return CustomGameObject.FindChild(BottomAnchor, "ResultWindow");
        }
    }

    public static SkillExtendInfoAction Create(GameObject parent, int depth)
    {
        var obj = GameView.CreateUIPanel<SkillExtendInfoAction>("Skill/SkillExtendInfo", parent);
        obj.name = "SkillList";
        obj.GetComponent<SkillExtendInfoAction>().InitDepth();
        // InitFixedIndex must run before UpdateUI so the locked skills are already in selectIndex
        // when the buttons are coloured and the result slots are filled.
        obj.GetComponent<SkillExtendInfoAction>().InitFixedIndex();
        obj.GetComponent<SkillExtendInfoAction>().UpdateUI();
        return obj.GetComponent<SkillExtendInfoAction>();
    }

    UserUnitModel baseUnit
    {
        get
        {
            // Looked up on every access from the id stored by the base selection page.
            // materialUnit works the same way with GameValue.selectMaterial.
            return UserUnitModel.Find(x => x.id == GameValue.selectUserUnitId);
        }
    }

    UserUnitModel materialUnit
    {
        get
        {
            return UserUnitModel.Find(x => x.id == GameValue.selectMaterial);
        }
    }

    List<MasterSkillModel> baseSkills
    {
        get
        {
            var list = baseUnit.validDupSkills2;
            return list;
        }
    }

    List<MasterSkillModel> baseNowSkills
    {
        get
        {
            var list = baseUnit.validDupSkills;
            // FindAll returns a new list, so the null padding below never touches the unit's own
            // list. With maxSkillSlot 4 and two extendable skills, the result is [s1, s2, null,
            // null]. A list that is already longer is left as it is.
            list = list.FindAll(x => x.isEnableSkillExtend == true);
            while (list.Count < baseUnit.maxSkillSlot)
            {
                list.Add(null);
            }
            return list;
        }
    }

    List<MasterSkillModel> baseJobSkills
    {
        get
        {
            var list = baseUnit.mainJob.learnSkillNotInherit;
            list = list.FindAll(x => x.isEnableSkillExtend == true);
            while (list.Count < baseUnit.maxSkillSlot)
            {
                list.Add(null);
            }
            return list;
        }
    }

    List<MasterSkillModel> materialSkills
    {
        get
        {
            var list = materialUnit.validDupSkills;
            list = list.FindAll(x => x.isEnableMaterialSkillExtend == true);
            // Padded to the base unit's slot count, not the material unit's, so all three sections
            // share one minimum length.
            while (list.Count < baseUnit.maxSkillSlot)
            {
                list.Add(null);
            }
            return list;
        }
    }

    public int ConsumeGold
    {
        get
        {
            return baseUnit.skillExtendConsumeGold;
        }
    }

    public string SkillSelectLabelText
    {
        get
        {
            // For example, two chosen out of four slots gives "2/4". Fixed entries count as
            // chosen.
            return selectIndex.Count + "/" + baseUnit.maxSkillSlot;
        }
    }

    List<MasterSkillModel> allSkills
    {
        get
        {
            // Rebuilt on every read. With maxSkillSlot 4 and no section longer than 4, indices 0-3
            // are current skills, 4-7 are job skills and 8-11 are material skills.
            List<MasterSkillModel> list = new List<MasterSkillModel>();

            list.AddRange(baseNowSkills);
            list.AddRange(baseJobSkills);

            var obj = materialSkills;
            list.AddRange(obj);

            return list;
        }
    }

    bool CheckFixed(int index)
    {
        return fixedIndex.Contains(index);
    }

    bool CheckSelect(int index)
    {
        return selectIndex.Contains(index);
    }

    bool CheckPossileSelect()
    {
        return (selectIndex.Count < baseUnit.maxSkillSlot);
    }

    bool CheckSelectSkill(int id)
    {
        return (selectSkills.Contains(id));
    }

    void InitFixedIndex()
    {
        // inhermitSkill is compared with == against every entry, so a skill that appears in more
        // than one section locks each of those positions.
        var s = baseUnit.masterUnit.inhermitSkill;
        var skills = allSkills;
        if (s != null)
        {
            for (int i = 0; i < skills.Count; i++)
            {
                var skill = skills[i];
                if (skill == s)
                {
                    fixedIndex.Add(i);
                    selectIndex.Add(i);
                    selectSkills.Add(skill.id);
                }
            }
        }
        // The ids are appended to GameValue.selectList, which must already be a list; the material
        // page's Create assigns a new one.
        selectSkills.RemoveDistinct();
        foreach (var id in selectSkills)
        {
            GameValue.selectList.Add(id);
        }
    }

    public void UpdateUI()
    {
        gameObject.GetComponent<SkillExtendInfoAction>().UpdateList();
        DefaultDollAction.CreateNonPartyLabel(CustomGameObject.FindChild(InfoObj, "UnitPos01"), baseUnit.id);
        DefaultDollAction.CreateNonPartyLabel(CustomGameObject.FindChild(InfoObj, "UnitPos02"), materialUnit.id);
    }

    /// <summary>
    /// Section bounds follow allSkills: current skills first, then job skills, then material.
    /// </summary>
    UIGrid GetGridSkill(int count)
    {
        // Example with 4 current and 5 job entries: indices 0-3 go to the first grid, 4-8 to the
        // second, and 9 onwards to the material grid.
        var nowCount = baseNowSkills.Count;
        if (count < nowCount)
        {
            return BaseSkillNowGrid;
        }
        else if (count < nowCount + baseJobSkills.Count)
        {
            return BaseSkillJobGrid;
        }
        else
        {
            return MaterialSkillGrid;
        }
    }

    void UpdateList()
    {
        var skills = allSkills;
        for (int i = 0; i < skills.Count; i++)
        {
            var grid = GetGridSkill(i);
            // Padding entries get no button, but i still advances. Each button's name "Show" + i
            // and its tap parameter therefore equal its position in allSkills, and ScrollObj
            // relies on this.
            if (skills[i] == null)
            {
                continue;
            }
            var obj = SkillSelectAction.Generate(grid.gameObject, skills[i], i);
            obj.name = "Show" + i;
            var scroll = obj.AddComponent<UIDragScrollView>();
            scroll.scrollView = scrollView;
            GameView.UpdateButtonAction(obj, ActionSkill, i);
            GameView.UpdateLongButtonAction(obj, ActionSkillLong, i);
        }

        // All buttons are created before any grid lays them out; after that, the state-dependent
        // views are refreshed.
        BaseSkillNowGrid.Reposition();
        BaseSkillJobGrid.Reposition();
        MaterialSkillGrid.Reposition();

        var grid2 = ScrollGrid;
        if (grid2 != null)
        {
            grid2.Reposition();
        }

        UpdateListUI();
        UpdateDetailUI();
        UpdateResultSkillUI();
    }

    void UpdateDetailUI()
    {
        var anchor = CustomGameObject.FindChild(BottomAnchor, "DetailWindow");
        var obj = BottomDetailWindow.Create(anchor);
        // Create can return null, in which case the detail window is left as it is.
        if (obj != null)
        {
            obj.SetDetailUI(this);
        }
    }

    void UpdateResultSkillUI()
    {
        var max = baseUnit.maxSkillSlot;
        // Clears slots Bg01 up to the slot count; "D2" pads 1 to "01".
        for (int i = 1; i <= max; i++)
        {
            var obj = CustomGameObject.FindChild(ResultWindow, "Bg" + i.ToString("D2"));
            if (obj != null)
            {
                CustomGameObject.AllClearChildImmediate(obj);
            }
        }

        var skills = allSkills;
        int c = 1;
        // Slots fill in selection order, and c only advances for real skills. For example,
        // selectIndex [5, 2] puts skill 5 in Bg01 and skill 2 in Bg02.
        foreach (var line in selectIndex)
        {
            var skill = skills[line];
            if (skill == null)
            {
                continue;
            }
            var panel = CustomGameObject.FindChild(ResultWindow, "Bg" + c.ToString("D2"));
            var obj = SkillSelectAction.Generate(panel, skill, 1);
            CustomGameObject.SetPositionY(obj, 0);
            ++c;
        }
    }

    private GameObject ScrollObj(int num)
    {
        var grid = GetGridSkill(num);
        return CustomGameObject.FindChild(grid.gameObject, "Show" + num);
    }

    void UpdateListUI()
    {
        var skills = allSkills;
        for (int i = 0; i < skills.Count; i++)
        {
            var obj = ScrollObj(i);
            // Null padding entries have no button and are skipped here, before skill.id is read.
            if (obj == null)
            {
                continue;
            }
            var num = i;
            var skill = skills[num];
            var game = new GameSkillModel(baseUnit, skill.id, true);

            var opt = CustomGameObject.FindChild(obj, "Option");

            var action = obj.GetComponent<SkillSelectAction>();

            // States are checked in priority order: fixed, selected, no slot left, same skill
            // already chosen elsewhere, duplicate limit reached, otherwise selectable. Only the
            // fixed, selected and selectable states set the option label; the other gray states
            // keep whatever label was shown before.
            if (CheckFixed(num))
            {
                GameView.UpdateAllColor(obj, Color.gray);
                GameView.UpdateAllColor(opt, Color.white);
                action.UpdateUIOption("固定");
                GameView.UpdateAllSprite(opt, "unit_select_name_bg");
            }
            else if (CheckSelect(num))
            {
                GameView.UpdateAllColor(obj, Color.gray);
                GameView.UpdateAllColor(opt, Color.white);
                action.UpdateUIOption("選択中");
                GameView.UpdateAllSprite(opt, "unit_select_number_bg");
            }
            else if (!CheckPossileSelect())
            {
                GameView.UpdateAllColor(obj, Color.gray);
                GameView.UpdateAllColor(opt, Color.white);
            }
            else if (CheckSelectSkill(skill.id))
            {
                GameView.UpdateAllColor(obj, Color.gray);
                GameView.UpdateAllColor(opt, Color.white);
            }
            else if (game.count >= GameValue.maxDupSkill)
            {
                GameView.UpdateAllColor(obj, Color.gray);
                GameView.UpdateAllColor(opt, Color.white);
            }
            else
            {
                GameView.UpdateAllColor(obj, Color.white);
                GameView.UpdateAllColor(opt, Color.white);
                action.UpdateUIOption("");
            }
        }
    }

    public void ActionButton()
    {
        // At least two chosen entries are required, fixed ones included, so a lone fixed skill
        // triggers the warning. Gold is checked only after that.
        if (selectIndex.Count <= 1)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().WarningExtend());
        }
        else if (UserModel.myUser.gameMoney < ConsumeGold)
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().WarningExtendGold());
        }
        else
        {
            GameCore.instance.StartCoroutine(GameCore.instance.LoadC<SkillController>().ConfirmExtend());
        }
    }

    public void ActionButtonNull()
    {

    }

    public void ActionSkill(object param)
    {
        var num = (int)param;
        var skill = allSkills[num];
        var game = new GameSkillModel(baseUnit, skill.id, true);

        // Order matters here. A fixed entry is ignored, and the deselect check comes before the
        // slot check, so a chosen skill can still be removed when every slot is full.
        if (CheckFixed(num))
        {
            return;
        }
        if (CheckSelect(num))
        {
            // The id is removed from all three stores so they stay in step. List.Remove drops only
            // the first matching entry.
            GameValue.selectList.Remove(skill.id);
            selectIndex.Remove(num);
            selectSkills.Remove(skill.id);
            UpdateListUI();
            UpdateDetailUI();
            UpdateResultSkillUI();
            return;
        }
        if (!CheckPossileSelect())
        {
            return;
        }
        // These are the same rejections as the gray states in UpdateListUI. A skill that passes
        // all of them is added to every store.
        if (game.count >= GameValue.maxDupSkill)
        {
            return;
        }
        if (CheckSelectSkill(skill.id))
        {
            return;
        }
        GameValue.selectList.Add(skill.id);
        selectIndex.Add(num);
        selectSkills.Add(skill.id);
        UpdateListUI();
        UpdateDetailUI();
        UpdateResultSkillUI();
    }

    public void ActionSkillLong(object param)
    {
        var num = (int)param;
        var skill = allSkills[num];
        var game = new GameSkillModel(baseUnit, skill.id, true);
        if (game == null)
        {
            return;
        }

        // A long press opens the skill's detail using the GameSkillModel built for the base unit.
        GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().SkillDetailConfirm(game));
    }

    public override string GetTitleName() { return "スキル継承 確認"; }
    /// <summary>
    /// Back navigation returns to the Skill controller's Material step.
    /// </summary>
    public override string GetBackContollerName() { return "Skill"; }
    public override string GetBackMethodName() { return "Material"; }
}
