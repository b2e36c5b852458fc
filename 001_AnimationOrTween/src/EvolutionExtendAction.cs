/*
 * Builds the evolution skill-inheritance screen for the unit whose id is in
 * GameValue.selectUserUnitId. It lists the evolved-job, current and job skills in three grids and
 * lets the player tap entries to choose which ones carry over. It also shows the selection count,
 * the gold cost and a preview of the chosen skills. Create runs InitFixedIndex before UpdateUI, so
 * the evolved unit's inherited skill is already marked fixed and selected when the list is first
 * drawn. Selection is kept in three lists, by flat index into allSkills and by skill id. Every
 * change is copied into the shared GameValue.selectList before ActionButton hands off to
 * EvolutionController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EvolutionExtendAction : CommonUIAction 
{
	
	protected override void Awake() 
	{
		// Clears GameManager's mission-clear flag as soon as this component wakes.
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	GameObject InfoObj
	{
		get {
			return CustomGameObject.FindChild(TopAnchor, "Info");
		}
	}
	
	UILabel SkillSelectLabel {
		get{ 
			return CustomGameObject.FindComponent<UILabel>(BottomAnchor, "DetailWindow/Textarea/SelectNum");
		}
	}
	
	UILabel GoldConsumeLabel {
		get{ 
			return CustomGameObject.FindComponent<UILabel>(BottomAnchor, "DetailWindow/Textarea/RequiredGold");
		}
	}

	UILabel GoldLabel {
		get{ 
			return CustomGameObject.FindComponent<UILabel>(BottomAnchor, "DetailWindow/Textarea/PossGold");
		}
	}
	
	GameObject ButtonOk {
		get{ 
			return CustomGameObject.FindChild(BottomAnchor, "DetailWindow/Buttons/ButtonOK");
		}
	}

	/// <summary>
	/// Resolves the same TopAnchor/Info object as InfoObj. Like every property here, it does a
	/// fresh child lookup on each access.
	/// </summary>
	GameObject UnitCreateObj {
			get
			{
				return CustomGameObject.FindChild(TopAnchor, "Info");
			}
		}
		
	UIGrid BaseSkillNowGrid{
		get{ 
			return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects01");
		}
	}
	UIGrid BaseSkillJobGrid{
		get{ 
			return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects02");
		}
	}
	
	UIGrid MaterialSkillGrid{
		get{ 
			return CustomGameObject.FindComponent<UIGrid>(ScrollPanel, "Objects03");
		}
	}

	GameObject ResultWindow{
		get{ 
			return CustomGameObject.FindChild(BottomAnchor, "ResultWindow");
		}
	}
	
	/// <summary>
	/// The cost comes from the base unit, not the evolved one.
	/// </summary>
	int ConsumeGold { get { return baseUnit.evolutionUnitConsumeGold; } }

	public static GameObject Create (GameObject parent, int depth)
	{
		// The panel is built from the Skill/SkillExtendInfo prefab and renamed before setup. The
		// depth argument is not used here.
		var obj = GameView.CreateUIPanel<EvolutionExtendAction>("Skill/SkillExtendInfo", parent);
		obj.name = "SkillList";
		obj.GetComponent<EvolutionExtendAction>().InitDepth();
		obj.GetComponent<EvolutionExtendAction>().InitFixedIndex();
		obj.GetComponent<EvolutionExtendAction>().UpdateUI();
		return obj;
	}

	/// <summary>
	/// The unit is looked up again on every access. Derived lists such as allSkills are therefore
	/// rebuilt from current model data each time they are read.
	/// </summary>
	UserUnitModel baseUnit { get {return UserUnitModel.Find (x => x.id == GameValue.selectUserUnitId);} }
	
	MasterUnitModel evolBaseUnit { 
		get {
			// Finds the evolution record for the base unit's master id. evolutionUnit is the unit
			// it becomes, and InitFixedIndex reads its inherited skill.
			var evol = MasterUnitEvolutionModel.Find (x => x.masterUnitId == baseUnit.masterUnitId);
			return evol.evolutionUnit;
		} 
	}
	
	List<MasterSkillModel> baseSkills { get { return baseUnit.validDupSkills2; } }

	List<MasterSkillModel> baseNowSkills {
		get { 
			// FindAll returns a new list, so the null padding below never changes the unit's own
			// skill list.
			var skills = baseUnit.validDupSkills;
			skills = skills.FindAll(x=>x.isEnableSkillExtend && !x.isNotInherit);
			// Padding gives each section at least maxSkillSlot entries, and GetGridSkill uses the
			// section sizes to split flat indexes. A list that is already longer is not trimmed.
			while (skills.Count < baseUnit.maxSkillSlot) {
				skills.Add (null);
			}
			return skills;
		}
	}
	
	List<MasterSkillModel> baseJobSkills {
		get { 
			List<MasterSkillModel> skills = baseUnit.mainJob.learnSkillNotInherit;
			skills = skills.FindAll(x=>x.isEnableSkillExtend && !x.isNotInherit);
			while (skills.Count < baseUnit.maxSkillSlot) {
				skills.Add (null);
			}
			return skills;
		}
	}

	List<MasterSkillModel> evolutionJobSkills {
		get { 
			List<MasterSkillModel> skills = baseUnit.evolutionJobSkills;
			// This list filters only on isEnableSkillExtend. The other two lists also drop skills
			// marked isNotInherit.
			skills = skills.FindAll(x=>true == (x.isEnableSkillExtend == true));
			while (skills.Count < baseUnit.maxSkillSlot) {
				skills.Add (null);
			}
			return skills;
		}
	}
	
	/// <summary>
	/// Holds the flat order used by every index in this class: evolution skills, then current
	/// skills, then job skills. Example: with maxSkillSlot 4 and no section longer than 4, indexes
	/// 0–3, 4–7 and 8–11 are the three sections, with nulls in unused slots.
	/// </summary>
	List<MasterSkillModel> allSkills{
		get {
			List<MasterSkillModel> skills = new List<MasterSkillModel> ();
			skills.AddRange (evolutionJobSkills);
			skills.AddRange (baseNowSkills);
			skills.AddRange (baseJobSkills);
			return skills;
		}
	}
	
	/// <summary>
	/// Flat indexes into allSkills that are currently chosen, in the order they were chosen. Fixed
	/// entries are included.
	/// </summary>
	List <int>	selectIndex		= new List<int> ();
	
	/// <summary>
	/// Indexes that cannot be deselected, filled only by InitFixedIndex.
	/// </summary>
	List <int>	fixedIndex		= new List<int> ();
	
	/// <summary>
	/// Skill ids of the chosen entries. Because of this list, the same skill cannot be chosen twice
	/// when it appears in more than one section.
	/// </summary>
	List <int>	selectSkills	= new List<int> ();
	
	bool CheckFixed (int index){ return fixedIndex.Contains (index); }

	bool CheckSelect (int index){ return selectIndex.Contains (index); }

	bool CheckSelectSkill (int id){ return selectSkills.Contains (id); }
	
	/// <summary>
	/// This always returns 0, so the selection limit is just maxSkillSlot.
	/// </summary>
	int plusSkillSlot {
		get {
			int plus = 0;
			return plus;
		}
	}

	bool CheckPossileSelect ()
	{ 
		// Fixed entries count toward the limit, because they are also in selectIndex.
		return selectIndex.Count < (baseUnit.maxSkillSlot + plusSkillSlot);
	}

	void InitFixedIndex (){
		// Every position where the evolved unit's inherited skill appears becomes both fixed and
		// selected. If that skill is null, nothing is preselected.
		MasterSkillModel inSkill = evolBaseUnit.inhermitSkill;
		List<MasterSkillModel> allSkills = this.allSkills;
		if (inSkill != null) {
			for (int i = 0; i < allSkills.Count; i++) {
				MasterSkillModel skill = allSkills [i];
				if (skill == inSkill) {
					fixedIndex.Add (i);
					selectIndex.Add (i);
					selectSkills.Add (skill.id);
				}
			}
		}
		// The ids collected here are then appended to GameValue.selectList. Nothing is cleared
		// first, so earlier contents of that list remain.
		selectSkills.RemoveDistinct ();
		foreach (var item in selectSkills) {
			GameValue.selectList.Add(item);
		}
	}
	
	public void UpdateUI ()
	{
		this.UpdateList ();
		// The OK button is rebound to ActionButton on each UpdateUI call.
		GameView.UpdateButtonAction (ButtonOk, ActionButton);
		this.UpdateInfoUI ();
		UISpriteCustom.ChangeSprite (CustomGameObject.FindComponent<UISprite> (ScrollPanel, "Label01"), "label_bg_01");
		UISpriteCustom.ChangeSprite (CustomGameObject.FindComponent<UISprite> (ScrollPanel, "Label03"), "label_bg_02");
		CustomGameObject.FindComponent<UILabel> (ScrollPanel, "Label01/Text").text = "進化後スキル";
		CustomGameObject.FindComponent<UILabel> (ScrollPanel, "Label02/Text").text = "現スキル";
		CustomGameObject.FindComponent<UILabel> (ScrollPanel, "Label03/Text").text = "従来スキル";
		
		CustomGameObject.FindChild (InfoObj, "Base").SetActive(true);
		CustomGameObject.FindChild (InfoObj, "Material").SetActive(true);
		CustomGameObject.FindChild (InfoObj, "Material/Label").GetComponent<UILabel>().text = "進化後ユニット";
	}

	/// <summary>
	/// Maps a flat index to a section by the sizes of the lists in allSkills order: evolution
	/// skills go to Objects01, current skills to Objects02, and job skills to Objects03.
	/// </summary>
	UIGrid GetGridSkill(int count){
		// Example: with section sizes 4, 4 and 4, index 5 gives first = 4. Since 5 < 4 + 4, num is
		// 1 and the second grid is returned.
		int first = evolutionJobSkills.Count;
		int num = count < first ? 0 : (count < first + baseNowSkills.Count ? 1 : 2);
		if (num == 0) {
			return BaseSkillNowGrid;
		}
		if (num == 1) {
			return BaseSkillJobGrid;
		}
		return MaterialSkillGrid;
	}
	
	void UpdateList ()
	{
		List<MasterSkillModel> allSkills = this.allSkills;
		for (int i = 0; i < allSkills.Count; i++) {
			var grid = GetGridSkill(i);
			// Null padding slots get no button. Later lookups of "Show" + i for those indexes find
			// nothing.
			if (allSkills [i] == null) {
				continue;
			}
			// The flat index i is passed to the generated entry and to both tap handlers. The
			// handlers use it as their param.
			var skill = SkillSelectAction.Generate (grid.gameObject, allSkills [i], i);
			skill.name = "Show" + i;
			skill.AddComponent<UIDragScrollView>().scrollView = scrollView;
			GameView.UpdateButtonAction (skill, ActionSkill, i);
			GameView.UpdateLongButtonAction (skill, ActionSkillLong, i);
		}
		BaseSkillNowGrid.Reposition ();
		BaseSkillJobGrid.Reposition ();
		var grid1 = ScrollGrid;
		if(grid1 != null){
			grid1.Reposition();
		}
		UpdateListUI ();
		UpdateDetailUI ();
		UpdateResultSkillUI ();
	}

	GameObject ScrollObj(int num){
		var grid = GetGridSkill(num);
		return CustomGameObject.FindChild (grid.gameObject, "Show" + num);
	}

	void UpdateListUI ()
	{
		for (int i = 0; i < allSkills.Count; i++) {
			// A missing object means a null slot, so the continue skips it before skill.id is
			// read.
			GameObject obj = ScrollObj(i);
			if (obj == null) {
				continue;
			}
			int count = i;
			MasterSkillModel skill = allSkills [count];
			// count is compared with GameValue.maxDupSkill. At or above that cap, the skill is
			// drawn gray and cannot be selected.
			GameSkillModel checkSkill = new GameSkillModel (baseUnit, skill.id);
			GameObject option = CustomGameObject.FindChild (obj, "Option");
			// The branches run in priority order: fixed, then selected, then no slots left, then
			// the same id already chosen, then the duplicate cap. Only the last case draws the
			// entry white with its option text cleared.
			if (CheckFixed (count)) {
				GameView.UpdateAllColor (obj, Color.gray);
				GameView.UpdateAllColor (option, Color.white);
				obj.GetComponent<SkillSelectAction>().UpdateUIOption ("固定");
				GameView.UpdateAllSprite (option, "unit_select_name_bg");
			} else if (CheckSelect (count)) {
				GameView.UpdateAllColor (obj, Color.gray);
				GameView.UpdateAllColor (option, Color.white);
				obj.GetComponent<SkillSelectAction>().UpdateUIOption ("選択中");
				GameView.UpdateAllSprite(option, "unit_select_number_bg");
			} else if (!CheckPossileSelect ()) {
				GameView.UpdateAllColor (obj, Color.gray);
				GameView.UpdateAllColor (option, Color.white);
			} else if (CheckSelectSkill (skill.id)) {
				GameView.UpdateAllColor (obj, Color.gray);
				GameView.UpdateAllColor (option, Color.white);
			} else if (checkSkill.count >= GameValue.maxDupSkill){
				GameView.UpdateAllColor (obj, Color.gray);
				GameView.UpdateAllColor (option, Color.white);
			} else {
				GameView.UpdateAllColor (obj, Color.white);
				GameView.UpdateAllColor (option, Color.white);
				obj.GetComponent<SkillSelectAction>().UpdateUIOption (string.Empty);
			}
		}
	}
	
	public void ActionButton ()
	{
		// Fixed entries are in selectIndex. When the evolved unit has an inherited skill, this
		// check therefore always leads to the confirm dialog.
		if (selectIndex.Count > 0) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController> ().ConfirmExtend ());
		} else {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<EvolutionController> ().WarningExtend ());
		}
			
	}

	public void ActionSkill (object param)
	{
		int count = (int)param;
		MasterSkillModel skill = allSkills [count];
		GameSkillModel checkSkill = new GameSkillModel (baseUnit, skill.id);
		// Taps on fixed entries do nothing.
		if (CheckFixed (count)) {
		} else if (CheckSelect (count)) {
			// Deselecting removes the skill from GameValue.selectList, selectIndex and
			// selectSkills together, so the three lists stay in step.
			GameValue.selectList.Remove(skill.id);
			selectIndex.Remove (count);
			selectSkills.Remove(skill.id);
			UpdateListUI ();
			UpdateDetailUI ();
			UpdateResultSkillUI ();
		} else if (CheckPossileSelect ()) {
			// A tap is ignored when the skill is at the duplicate cap or its id is already chosen
			// from another section.
			if (checkSkill.count >= GameValue.maxDupSkill) {
				return;
			}
			if (CheckSelectSkill (skill.id)) {
				return;
			}
			GameValue.selectList.Add(skill.id);
			selectIndex.Add(count);
			selectSkills.Add(skill.id);
			UpdateListUI ();
			UpdateDetailUI ();
			UpdateResultSkillUI ();
			
		}
	}
	
	public void ActionSkillLong (object param)
	{
		int count = (int)param;
		MasterSkillModel skill = allSkills [count];
		// A long press opens the detail dialog for the skill as the base unit would have it.
		GameSkillModel checkSkill = new GameSkillModel (baseUnit, skill.id);
		if (checkSkill != null) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController> ().SkillDetailConfirm (checkSkill));
		}
	}

	void UpdateDetailUI ()
	{
		// Shows selected/limit, fixed entries included. Example: one fixed skill and two taps with
		// maxSkillSlot 4 shows "3/4".
		SkillSelectLabel.text = selectIndex.Count + "/" + baseUnit.maxSkillSlot;
		GoldLabel.text = UserModel.myUser.gameMoney.ToString();
		GoldConsumeLabel.text = ConsumeGold.ToString();
	}

	void UpdateResultSkillUI ()
	{
		// Clears the preview slots Bg01 through BgNN, where NN is maxSkillSlot, before refilling
		// them.
		for (int i = baseUnit.maxSkillSlot, j = 1; j <= i; j++) {
			GameObject bgNum = CustomGameObject.FindChild(ResultWindow, "Bg" + j.ToString("D2"));
			if(bgNum != null){
				CustomGameObject.AllClearChildImmediate(bgNum.gameObject);
			}
		}
		List<MasterSkillModel> allSkills = this.allSkills;
		int nu = 1;
		// Chosen skills fill the preview slots in the order they were picked. Example: selectIndex
		// [5, 0] puts allSkills[5] in Bg01 and allSkills[0] in Bg02.
		foreach (int index in selectIndex) {
			MasterSkillModel skill = allSkills [index];
			if(skill != null){
				GameObject bgNum = CustomGameObject.FindChild(ResultWindow, "Bg" + nu.ToString("D2"));
				GameObject skillObj = SkillSelectAction.Generate (bgNum, skill, 1);
				CustomGameObject.SetPositionY (skillObj, 0);
				nu++;
			}
		}
	}

	void UpdateInfoUI ()
	{
		// The arrow is turned 180 degrees around Y on each call, so calling this an even number of
		// times leaves it back where it started.
		CustomGameObject.FindChild (TopAnchor, "Info/Arrow").transform.Rotate(0f, 180f, 0f);
		// Both unit displays are built from the base unit's id. The trailing true is the one
		// argument that differs from EvolutionInfoAction, which passes false.
		EvolutionBaseDollAction.Create (CustomGameObject.FindChild (UnitCreateObj, "UnitPos01"), baseUnit.id, 0, 0, true);
		EvolutionInfoDollAction.Create (CustomGameObject.FindChild (UnitCreateObj, "UnitPos02"), baseUnit.id, 0, 0);
		CustomGameObject.FindComponent<UILabel>(InfoObj, "Label").text = "継承するスキルをタップ\nして選択して下さい。\n\n進化するとLv1になります。";
	}

	public override string GetTitleName ()
	{
		return "進化確認";
	}
	
	public override string GetBackContollerName ()
	{
		return "Evolution";
	}

	public override string GetBackMethodName ()
	{
		return "Info";
	}
	
	public override int GetFooterType ()
	{
		return 1;
	}
}
