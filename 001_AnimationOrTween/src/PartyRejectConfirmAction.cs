/*
 * Asks for confirmation before removing the unit in the selected party slot, showing its doll and
 * name and a button that opens its detail screen. Create sets the inner panel one depth above the
 * outer one, then runs Init (which stores the unit first), UpdateUI and PlayWindow. OK empties the
 * slot at GameValue.selectValue through PartyController.UpdateParty and closes the window.
 */
using UnityEngine;

/// <summary>
/// ユニットをパーティから外す確認のアクション
/// </summary>
public class PartyRejectConfirmAction : CommonWindowAction {
	
	private UserUnitModel userUnit;
    
	/// <summary>
	/// 生成
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, UserUnitModel userUnit) {
		
		GameObject obj = GameView.CreatePanel("Unit/UnitConfirm", parent, depth);
		obj.AddComponent<PartyRejectConfirmAction>();
		
		UIPanel panel = obj.GetComponent<PartyRejectConfirmAction>().MainPanel.GetComponent<UIPanel>();
		panel.depth = depth + 1;

		PartyRejectConfirmAction comp = obj.GetComponent<PartyRejectConfirmAction>();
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
		get {return "パーティ解除確認";}
	}
	protected override string detail
	{
		get {return "パーティから解除しますか？";}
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
		CustomGameObject.FindChild(Window, "UnitInfo/JobName").GetComponent<UILabel>().text = string.Empty;			
		
		// The lambda captures userUnit, so the detail button opens the unit this window was built
		// for.
		GameView.UpdateButtonAction(
			CustomGameObject.FindChild(Window, "UnitInfo/Button"), () =>{

				GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));

			}, 1);
	}
	
	/// <summary>
	/// OK ボタンアクション
	/// </summary>
	public override void ActionOK() {
		// Passing null for the selected slot empties it. The coroutine runs on GameCore because
		// the window is destroyed on the next line.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<PartyController>().UpdateParty(null, GameValue.selectValue));
		Destroy(gameObject);
	}
}
