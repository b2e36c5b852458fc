/*
 * Asks for confirmation before putting a unit into the selected party slot, showing the unit's
 * doll and name and a button that opens its detail screen. Init stores the unit before the base
 * initialisation runs. Create then calls UpdateUI and PlayWindow. On OK, CorPartyChange runs on
 * GameCore and the window is destroyed at once. The coroutine handles three cases: the unit is
 * already in the selected slot, it sits in another slot of the party, or it is not in the party at
 * all.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// パーティ設定確認のアクション
/// </summary>
public class PartyEditConfirmWindowAction : CommonWindowAction {

	private UserUnitModel userUnit;

	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit) {

        GameObject obj = GameView.CreatePanel("Unit/UnitConfirm", parent, depth);
        PartyEditConfirmWindowAction comp = CustomGameObject.AddComponentSafe<PartyEditConfirmWindowAction>(obj);

		UIPanel panel = comp.MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

        comp.Init(userUnit);
        comp.UpdateUI();
        comp.PlayWindow();

        return obj;
    }

    /// <summary>
    /// タイトル
    /// </summary>
	protected override string title
	{
		get {return "パーティ設定確認";}
	}
	protected override string detail
	{
		get {return "パーティに設定しますか？";}
	}


	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(UserUnitModel userUnit) {
		this.userUnit = userUnit;
		Init();
	}

	/// <summary>
	/// UI更新
	/// </summary>
	public void UpdateUI() {
		GameObject unitDollPos = CustomGameObject.FindChild(Window, "UnitDollPos");
		// When the layout has no UnitDollPos child, the doll is placed directly under the window.
		if ( unitDollPos == null ){
			unitDollPos = Window;
		}

		{
			PartyDollAction.Create(unitDollPos, userUnit.id, 0, 0);
		}

		CustomGameObject.FindChild(Window, "UnitInfo/Name").GetComponent<UILabel>().text = userUnit.masterUnit.name;			
		// The job name label is always blanked in this window.
		CustomGameObject.FindChild(Window, "UnitInfo/JobName").GetComponent<UILabel>().text = string.Empty;		


		GameView.UpdateButtonAction( CustomGameObject.FindChild(Window, "UnitInfo/Button"), new GameCore.Callback(GoToUnitDetail), 1);
	}

	public void GoToUnitDetail() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}

	/// <summary>
	/// OK ボタンアクション
	/// </summary>
	public override void ActionOK() {
		// The coroutine is owned by GameCore because this window is destroyed right after, which
		// would stop a coroutine it owned.
		GameCore.instance.StartCoroutine(CorPartyChange());
		Destroy(this.gameObject);		
	}

	private IEnumerator CorPartyChange() {
		var party = UserPartyModel.GetNowSelect();
		if (party != null) {
			// CheckPartyNum returns -1 when the unit is not in the party. In that case no clearing
			// or swapping happens, and the unit is simply placed in the selected slot.
			var partyNum = party.CheckPartyNum(userUnit.id);
			if (partyNum != -1) {
				// Choosing the unit for the slot it already occupies clears that slot and stops
				// there.
				if (partyNum == GameValue.selectValue) {
					yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(null, GameValue.selectValue));
					yield break;
				} else {
					// The unit moves from another slot, so the slots are swapped. For example,
					// with the unit in slot 2 and slot 0 selected and holding unit B, slot 0 is
					// cleared, B is placed in slot 2, and the code below then puts the unit in
					// slot 0.
					var selectVal = partyNum;
					var unit = party.GetMemeber(GameValue.selectValue);

					yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(null, GameValue.selectValue));
					yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(unit, selectVal));
				}
			}
		}
		// Each UpdateParty call is awaited in turn, so the clears and swaps finish before this
		// final placement.
		yield return GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(userUnit, GameValue.selectValue));
	}

}
