/*
 * Runs the unit sell screen on top of the shared unit page. Create resets GameValue.selectList,
 * the id list that sell dolls read. UpdateUI then shows the sell window, wires its button and
 * fills the page. Tapping a doll toggles its id in the list, refreshes the summary labels and
 * reloads only that doll. A long press opens the unit detail, and the button starts the sell
 * confirmation once something is chosen.
 */
using UnityEngine;

public class UnitSellPageAction : UnitPageCommonAction {
	
	private UILabel _text1Label;
	private UILabel _text2Label;
	private UILabel _text3Label;
	
	public static GameObject Create(GameObject parent, int depth) {
		
		GameObject obj = GameView.CreateUIPanel<UnitSellPageAction> ("Unit/UnitPage", parent, -1);
		
		UnitSellPageAction hoge = obj.GetComponent<UnitSellPageAction> ();
		// This must happen before any SellDollAction is drawn, because their activeUnit and badge
		// code read this list.
		GameValue.selectList = new System.Collections.Generic.List<int> ();
		
		hoge.UpdateUI ();
		
		return obj;
	}
	
	protected override string prefix {
		get {
			return "sell_list_unit";
		}
	}
	
	public void UpdateUI() {
		
		Party.SetActive (false);
		
		SellWindow.SetActive (true);
		
		// The sell window's Button child is hooked to actionDicision.
		GameView.UpdateButtonAction (SellWindow.FindChild ("Button"), actionDicision, 1);
		
		Reload ();
		
		UpdateDetailWindow ();
		
		UpdateNowPageList ();
		
		InitPage ();
		
		InitDepth ();
		
	}
	
	public void actionDicision() {
		// Does nothing while the selection is empty.
		if (GameValue.selectList.Count > 0) {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitSellController>().Confirm());
		}
	}
	
	private UILabel Text1Label {
		get {
			if (_text1Label == null) {
				_text1Label = SellWindow.FindChild("Text1/value").GetComponent<UILabel>();
			}
			return _text1Label;
		}
	}
	
	private UILabel Text2Label {
		get {
			if (_text2Label == null) {
				_text2Label = SellWindow.FindChild("Text2/value").GetComponent<UILabel>();
			}
			return _text2Label;
		}
	}
	
	private UILabel Text3Label {
		get {
			if (_text3Label == null) {
				_text3Label = SellWindow.FindChild("Text3/value").GetComponent<UILabel>();
			}
			return _text3Label;
		}
	}

	private void Reload() {
		// Shows the selected count against 10 (3 chosen gives 3/10), then the total sell price and
		// the current money.
		Text1Label.text = string.Format("{0}/10", GameValue.selectList.Count);
		Text2Label.text = string.Format("{0} G", getSell);
		Text3Label.text = string.Format("{0} G", UserModel.myUser.gameMoney);

		UpdateNowPageList();
	}
	
	private void Reload2() {
		// Sets the same labels as Reload without refreshing the page list; it is used after each
		// tap.
		Text1Label.text = string.Format("{0}/10", GameValue.selectList.Count);
		Text2Label.text = string.Format("{0} G", getSell);
		Text3Label.text = string.Format("{0} G", UserModel.myUser.gameMoney);
	}
	
	private UserUnitModel selectUserUnit {
		get {
			return UserUnitModel.GetSelect ();
		}
	}
	
	private int afterLv {
		get {
			if (selectUserUnit.isMaxLv) {
				return selectUserUnit.lv;
			} else {
				return MasterLevelUnitModel.GetLvCastTotalExp (selectUserUnit.totalExp + getSell, selectUserUnit.rare);
			}
		}
	}
	
	private int getSell {
		get {
			int num = 0;
			// Sums sell over every selected id that is still found, and missing units add nothing;
			// for example, sell values 100 and 250 give 350, shown as 350 G.
			foreach (var userUnitId in GameValue.selectList) {
				var userUnit = UserUnitModel.Find(x => x.id == userUnitId);
				if (userUnit != null) {
					num += userUnit.sell;
				}
			}
			return num;
		}
	}
	
	public override GameObject CreateData(int id, int index) {
		GameObject obj = SellDollAction.Create (GetUnitPanel(index), id, 0, 0);
		obj.name = "Unit" + index;
		return obj;
	}
	
	public override void LoadData(GameObject obj, int id) {
		// For a doll already showing this id, this takes the UpdateKeepUI path and only updates
		// the tint and badge.
		obj.GetComponent<SellDollAction> ().Load (id);
	}
	
	public override void ActionUnitSelect(object param) {
		
		UserUnitModel unit = param as UserUnitModel;
		
		// Selected ids are removed; unselected ones are added only when isSell is true.
		if (GameValue.selectList.Contains (unit.id)) {
			GameValue.selectList.Remove (unit.id);
		} else {
			if (unit.isSell) {
				GameValue.selectList.Add (unit.id);
			}
		}

		Reload2 ();

		// Finds this unit's position in the sorted list so that only its doll is redrawn.
		int index = sortUnits.FindIndex (x => x.id == unit.id);
		LoadData(GetUnitObject(index), unit.id);
	}
	
	public override void ActionUnitSelectLong(object param) {
		UserUnitModel model = param as UserUnitModel;
		// A long press opens the unit detail without changing the selection.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail2(model));
	}
	
	public override string GetTitleName() {
		return "ユニットを売る";
	}
	
	public override string GetBackContollerName() {
		return "Unit";
	}
	
	public override string GetBackMethodName() {
		return "Top";
	}
}
