/*
 * Shows the evolution confirmation screen for the selected unit. It compares current stats with
 * the evolved unit's level-1 stats, lists the required items against owned counts, and sets up the
 * gold detail window. UpdateUI fills the buttons, items, stats and the two unit displays in turn,
 * and each property looks up the unit and evolution records again whenever it is read. ActionEvol
 * checks that evolution is allowed and that there is enough gold. It then rebuilds
 * GameValue.selectList from the inherited skill plus the current inheritable skills and opens
 * EvolutionController's extend confirmation.
 */
using System.Collections.Generic;
using UnityEngine;

public class EvolutionInfoAction : CommonUIAction
{
	protected override void Awake() 
	{
		// Clears GameManager's mission-clear flag as soon as this component wakes.
		SingletonMonoBehaviour<GameManager>.Instance.isEnableMissionClear = false;
	}

	public static GameObject Create (GameObject parent, int depth)
	{
		var obj = GameView.CreateUIPanel<EvolutionInfoAction>("Evolution/EvolutionInfo", parent);
		obj.GetComponent<EvolutionInfoAction>().InitDepth();
		obj.GetComponent<EvolutionInfoAction>().UpdateUI();
		return obj;
	}

	GameObject Window2
	{
		get {
			return CustomGameObject.FindChild(Objects, "Window2");
		}
	}
		
	GameObject ItemsObj
	{
		get {
			return CustomGameObject.FindChild(Window2, "Items");
		}
	}

	UserUnitModel userUnit {
		get {return UserUnitModel.Find(x=>x.id == GameValue.selectUserUnitId);}
	}

	MasterUnitEvolutionModel evol {
		get {
			// Looked up by the current unit's master id, and again on every access. Callers assume
			// a record exists.
			return MasterUnitEvolutionModel.Find(x=>x.masterUnitId == userUnit.masterUnitId);
		}
	}

	/// <summary>
	/// This comes from UserUnitModel.GetSelect, not from GameValue.selectUserUnitId like userUnit.
	/// UpdateStatusUI uses it for the current-side values.
	/// </summary>
	public UserUnitModel selectUserUnit { get { return UserUnitModel.GetSelect(); } }
	
	GameObject Status{
		get {
			return CustomGameObject.FindChild (TopAnchor, "Info/Status");
		}
	}
	
	GameObject Info {
		get{ 
			return CustomGameObject.FindChild (TopAnchor, "Info/Info");
		}
	}

	GameObject Units{
		get { 
			return Objects;
		}
	}

	GameObject UnitCreateObj {
			get
			{
				return CustomGameObject.FindChild(TopAnchor, "Info");
			}
		}
	/// <summary>
	/// The unit displays are built last, after the bottom window, items and stats are filled.
	/// </summary>
	public void UpdateUI ()
	{
		UpdateButtonUI ();
		UpdateItemUI ();
		UpdateStatusUI ();

		// ユニット情報
		EvolutionBaseDollAction.Create (CustomGameObject.FindChild(UnitCreateObj, "UnitPos01"), userUnit.id, 0, 0, false);
		EvolutionInfoDollAction.Create (CustomGameObject.FindChild(UnitCreateObj, "UnitPos02"), userUnit.id, 0, 0);
	}

	public void UpdateStatusUI()
	{
		// The level column always shows the current level before and 1 after.
		UpdateSt (CustomGameObject.FindChild (Info, "LvSt"), selectUserUnit.lv, 1);
		// Before is the stat at the current level plus its add bonus. After is the evolved unit's
		// level-1 stat plus CalcAddUnitParam applied with the unit's totalAdd.
		UpdateSt (CustomGameObject.FindChild (Status, "HpSt"), 
		          selectUserUnit.GetLvHp (selectUserUnit.lv, 0) + selectUserUnit.addHp,
		          evol.GetLv1Hp + evol.CalcAddUnitParam (evol.GetLv1Hp, selectUserUnit.totalAdd));
		UpdateSt (CustomGameObject.FindChild (Status, "MpSt"), 
		          selectUserUnit.GetLvMp (selectUserUnit.lv, 0) + selectUserUnit.addMp, 
		          evol.GetLv1Mp + evol.CalcAddUnitParam (evol.GetLv1Mp, selectUserUnit.totalAdd));
		UpdateSt (CustomGameObject.FindChild (Status, "AtkSt"), 
		          selectUserUnit.GetLvAtk (selectUserUnit.lv, 0) + selectUserUnit.addAtk, 
		          evol.GetLv1Atk + evol.CalcAddUnitParam (evol.GetLv1Atk, selectUserUnit.totalAdd));
		UpdateSt (CustomGameObject.FindChild (Status, "DefSt"), 
		          selectUserUnit.GetLvDef (selectUserUnit.lv, 0) + selectUserUnit.addDef, 
		          evol.GetLv1Def + evol.CalcAddUnitParam (evol.GetLv1Def, selectUserUnit.totalAdd));
		UpdateSt (CustomGameObject.FindChild (Status, "MatSt"), 
		          selectUserUnit.GetLvMat (selectUserUnit.lv, 0) + selectUserUnit.addMat, 
		          evol.GetLv1Mat + evol.CalcAddUnitParam (evol.GetLv1Mat, selectUserUnit.totalAdd));
		UpdateSt (CustomGameObject.FindChild (Status, "MdfSt"), 
		          selectUserUnit.GetLvMdf (selectUserUnit.lv, 0) + selectUserUnit.addMdf, 
		          evol.GetLv1Mdf + evol.CalcAddUnitParam (evol.GetLv1Mdf, selectUserUnit.totalAdd));
		UpdateSt (CustomGameObject.FindChild (Status, "SpdSt"), 
		          selectUserUnit.GetLvSpd (selectUserUnit.lv, 0) + selectUserUnit.addSpd, 
		          evol.GetLv1Spd + evol.CalcAddUnitParam (evol.GetLv1Spd, selectUserUnit.totalAdd));
		// Passing 0 and 0 reaches UpdatePlus's last branch, so every Plus label is emptied.
		UpdatePlus (CustomGameObject.FindChild (Status, "HpSt"),  0, 0);
		UpdatePlus (CustomGameObject.FindChild (Status, "MpSt"),  0, 0);
		UpdatePlus (CustomGameObject.FindChild (Status, "AtkSt"), 0, 0);
		UpdatePlus (CustomGameObject.FindChild (Status, "DefSt"), 0, 0);
		UpdatePlus (CustomGameObject.FindChild (Status, "MatSt"), 0, 0);
		UpdatePlus (CustomGameObject.FindChild (Status, "MdfSt"), 0, 0);
		UpdatePlus (CustomGameObject.FindChild (Status, "SpdSt"), 0, 0);
	}

	public void UpdateItemUI()
	{
		// アイテム
		var item1 = CustomGameObject.FindChild(ItemsObj,"Item1").GetComponent<UILabel>();
		// An item id of 0 or below means the slot is unused and the label is left blank.
		if (evol.item_id_1 > 0){
			item1.text = MasterItemModel.Find(x=>x.id == evol.item_id_1).name + "×" + evol.item_count_1 + "(所持：" + UserItemModel.GetItemsCount(evol.item_id_1) + ")";
		} else{
			item1.text = string.Empty;
		}
		// The label turns red when the owned count is below the required one. Example: it needs 3
		// and the player owns 2, so it turns red.
		item1.color = UserItemModel.GetItemsCount(evol.item_id_1) >= evol.item_count_1 ? 
			Color.white : Color.red;
		var item2 = CustomGameObject.FindChild(ItemsObj,"Item2").GetComponent<UILabel>();
		if (evol.item_id_2 > 0){
			item2.text = MasterItemModel.Find(x=>x.id == evol.item_id_2).name + "×" + evol.item_count_2 + "(所持：" + UserItemModel.GetItemsCount(evol.item_id_2) + ")";
		} else{
			item2.text = string.Empty;
		}
		item2.color = UserItemModel.GetItemsCount(evol.item_id_2) >= evol.item_count_2 ? 
			Color.white : Color.red;
		var item3 = CustomGameObject.FindChild(ItemsObj,"Item3").GetComponent<UILabel>();
		if (evol.item_id_3 > 0){
			item3.text = MasterItemModel.Find(x=>x.id == evol.item_id_3).name + "×" + evol.item_count_3 + "(所持：" + UserItemModel.GetItemsCount(evol.item_id_3) + ")";
		} else{
			item3.text = string.Empty;
		}
		item3.color = UserItemModel.GetItemsCount(evol.item_id_3) >= evol.item_count_3 ? 
			Color.white : Color.red;
		var item4 = CustomGameObject.FindChild(ItemsObj,"Item4").GetComponent<UILabel>();
		if (evol.item_id_4 > 0){
			item4.text = MasterItemModel.Find(x=>x.id == evol.item_id_4).name + "×" + evol.item_count_4 + "(所持：" + UserItemModel.GetItemsCount(evol.item_id_4) + ")";
		} else{
			item4.text = string.Empty;
		}
		item4.color = UserItemModel.GetItemsCount(evol.item_id_4) >= evol.item_count_4 ? 
			Color.white : Color.red;
		var grid = ScrollGrid;
		if(grid != null){
			grid.Reposition();
		}
	}

	public int ConsumeGold { get { return userUnit.evolutionUnitConsumeGold; } }

	public void UpdateButtonUI()
	{
		GameObject window = CustomGameObject.FindChild(BottomAnchor, "DetailWindow");
		// The bottom window is built and given this screen, and it reads this screen's public
		// members such as ConsumeGold. Nothing is set up if Create returns null.
		BottomDetailWindow detailWindow = BottomDetailWindow.Create (window);
		if(detailWindow!=null){
			detailWindow.SetDetailUI(this);
		}
	}

	public bool IsEvolutionGold ()
	{
		return UserModel.myUser.gameMoney >= userUnit.evolutionUnitConsumeGold;
	}

	void UpdateSt(GameObject obj, int before, int after)
	{
		CustomGameObject.FindChild(obj, "Before").GetComponent<UILabel>().text = before + string.Empty;
		CustomGameObject.FindChild(obj, "st1").SetActive(true);
		// The after value is wrapped in NGUI color tags so it is drawn in yellow.
		CustomGameObject.FindChild(obj, "After").GetComponent<UILabel>().text = "[FFFF00]" + after + "[-]";
	}
	
	void UpdatePlus(GameObject obj, int value, int plus)
	{
		// With a positive plus, the sum is shown in yellow and capped at GetMaxPlusValue. Example:
		// value 3 and plus 2 show "+5" unless the cap is lower. Otherwise a positive value is
		// shown plainly, and zero shows nothing.
		if (plus > 0) {
			int count = value + plus;
			if(count > MasterDefineModel.GetMaxPlusValue()){
				count = MasterDefineModel.GetMaxPlusValue();
			}
			CustomGameObject.FindChild (obj, "Plus").GetComponent<UILabel> ().text = "[FFFF00]+" + count + "[-]";
		} else if (value > 0 && plus < 1) {
			CustomGameObject.FindChild (obj, "Plus").GetComponent<UILabel> ().text = "+" + value + string.Empty;
		} else {
			CustomGameObject.FindChild (obj, "Plus").GetComponent<UILabel> ().text = string.Empty;
		}
	}
	
	List<MasterSkillModel> baseNowSkills {
		get { 
			var skills = new List<MasterSkillModel>();
			// The evolved unit's inherited skill goes first and may be null. ActionEvol skips null
			// entries.
			skills.Add(evol.evolutionUnit.inhermitSkill);
			var baseSkills = userUnit.validDupSkills;
			baseSkills = baseSkills.FindAll(x=>x.isEnableSkillExtend && !x.isNotInherit);
			skills.AddRange(baseSkills);
			return skills;
		}
	}

	public void ActionEvol()
	{
		// Both failed checks show the same warning and leave GameValue.selectList as it was.
		if(!userUnit.isEvolution){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Warning());
			return;
		}
		if(!IsEvolutionGold()){
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().Warning());
			return;
		}
		// Replaces any earlier selection with a new list, so only the skills gathered below are
		// passed on.
		GameValue.selectList = new List<int>();
		var skills = baseNowSkills;
		foreach(MasterSkillModel skill in skills){
			if(skill == null){
				continue;
			}
			GameValue.selectList.Add(skill.id);
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<EvolutionController>().ConfirmExtend());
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
		return "Base";
	}
	
	public override int GetFooterType ()
	{
		return 1;
	}
}
