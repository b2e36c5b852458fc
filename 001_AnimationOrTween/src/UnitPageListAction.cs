/*
 * Unit list screen on the paged grid. Create instantiates the prefab and runs UpdateUI, and
 * tapping a unit opens its detail while a long press does nothing.
 */
using UnityEngine;

public class UnitPageListAction : UnitPageCommonAction
{
	
	public static GameObject Create(GameObject parent,int depth){
		GameObject obj = GameView.CreateUIPanel<UnitPageListAction>("Unit/UnitPage",parent);
		UnitPageListAction unit = obj.GetComponent<UnitPageListAction>();
		unit.UpdateUI();
		return obj;
	}

	/// <summary>
	/// Its own key keeps this list's saved page separate.
	/// </summary>
	protected override string prefix {
		get {
			return "list_unit";
		}
	}

	protected override float GetFlickActionPageRateUp(){
		return 0.15f;
	}

	protected override float GetFlickActionPageRateDown(){
		return 0.26f;
	}


	public void UpdateUI(){
		
		PageWindow.SetActive(true);
		// Party is hidden before the list fills, so rowCount and panel placement ignore the
		// header.
		Party.SetActive(false);
		
		UpdateNowPageList();
		InitPage();
		InitDepth();
	}

	public override void ActionUnitSelect(object param){
		UserUnitModel userUnit = param as UserUnitModel;
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController>().Detail(userUnit));
	}
	
	public override void ActionUnitSelectLong(object param){
	}
	
	public override string GetTitleName(){
		return "ユニット一覧";
	}
	
	public override string GetBackContollerName(){
		return "Unit";
	}
	
	public override string GetBackMethodName(){
		return "Top";
	}
}
