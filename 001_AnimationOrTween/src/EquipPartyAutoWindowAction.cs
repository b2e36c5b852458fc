/*
 * Drives the party auto-equip window. Three rows of three buttons pick the attack, defence and
 * accessory sort types stored in equipAutoExeData, and a two-button row sets isTargetAll.
 * SetButtons and SetTarget redraw a row by highlighting the chosen button and rebinding each
 * button's callback with its own value. ActionOK runs the party pass with the chosen settings,
 * while Action1 and Action2 use the true/false overload. Both passes walk the party slots in
 * order, wait for each unit's change, then close the window and show a confirmation.
 */
using UnityEngine;
using System.Collections;

public class EquipPartyAutoWindowAction : BaseEquipAutoWindowAction
{
	/// <summary>
	/// These are the values carried by Button1 to Button3 of the attack row. SetButtons indexes
	/// positions 0 to 2, so each array needs at least three entries.
	/// </summary>
	private int[] AttackSortTypes = new int[] { 0, 1, 3 };
	
	private int[] DeffenceSortTypes = new int[] { 0, 1, 2 };
	
	private int[] AccesarySortTypes = new int[] { 4, 5, 6 };
	
	private GameObject ButtonAtkObj{get{return CustomGameObject.FindChild( Window, "ButtonAtk" );}}
	private GameObject ButtonDefObj{get{return CustomGameObject.FindChild( Window, "ButtonDef" );}}
	private GameObject ButtonAcsObj{get{return CustomGameObject.FindChild( Window, "ButtonAccesary" );}}
	private GameObject ButtonLockObj{get{return CustomGameObject.FindChild( Window, "ButtonLock" );}}
	
	public static GameObject Create(GameObject parent, int depth)
	{		
		GameObject go = GameView.CreateUIPanel<EquipPartyAutoWindowAction>("Window/AutoPartyEquip", parent, depth);	
			
		go.GetComponent<EquipPartyAutoWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<EquipPartyAutoWindowAction>().Init();
		
		go.GetComponent<EquipPartyAutoWindowAction>().UpdateUI();
		go.GetComponent<EquipPartyAutoWindowAction>().PlayWindow();
		
		return go;
	}
	
	public void UpdateUI()
	{
		// Each row starts highlighted from the value already held in equipAutoExeData.
		SetButtons( ButtonAtkObj, equipAutoExeData.atkType, new GameCore.CallbackAndParam(ActionAttackType), AttackSortTypes );
		SetButtons( ButtonDefObj, equipAutoExeData.defType, new GameCore.CallbackAndParam(ActionDeffenceType), DeffenceSortTypes );
		SetButtons( ButtonAcsObj, equipAutoExeData.acsType, new GameCore.CallbackAndParam(ActionAccesaryType), AccesarySortTypes );
			
		// The target row is first drawn with Button1, value 0, highlighted.
		SetTarget(0);
	}

	//--------------------------------------------------------------------------------------

	IEnumerator PartyEquipChange()
	{
		// With no party the routine ends at once and the window stays open.
		if (party == null)
			yield break;
			
		// Slots run from 1 to MaxMember inclusive. Empty slots are skipped, and the inherited unit
		// field is overwritten with each member in turn.
		for( int i = 1; i <= UserPartyModel.MaxMember; ++i )
		{
			unit = party.GetMemeber(i);
			
			if( unit == null )
				continue;
		
			// Waiting on each unit keeps the changes sequential, so one member's change finishes
			// before the next one starts.
			yield return StartCoroutine(UnitAllEquipChange( unit, equipAutoExeData));		
		} 

		Destroy( gameObject );
		WarningAction.CreateSingle( "確認", "パーティの装備が変更されました", "閉じる", 7000 );
	}

	//--------------------------------------------------------------------------------------

	IEnumerator PartyEquipChange(bool physical)
	{
		if (party == null)
			yield break;
			
		for( int i = 1; i <= UserPartyModel.MaxMember; ++i )
		{
			unit = party.GetMemeber(i);
			
			if( unit == null )
				continue;
				
			yield return StartCoroutine(UnitAllEquipChange( unit, physical ));
		}
		
		Destroy( gameObject );		
		WarningAction.CreateSingle( "確認", "パーティの装備が変更されました", "閉じる", 7000 );
	}
	
	//--------------------------------------------------------------------------------------
	
	private void SetButtons(GameObject obj, int type, GameCore.CallbackAndParam callback, params int[] sortTypes)
    {
    	GameObject button1Obj = CustomGameObject.FindChild(obj, "Button1");
		GameObject button2Obj = CustomGameObject.FindChild(obj, "Button2");
		GameObject button3Obj = CustomGameObject.FindChild(obj, "Button3");
							
		// The button whose value equals the current type gets common_btn_04 and the others get
		// common_btn_01; e.g. attack type 3 highlights only Button3.
		GameView.UpdateAllSprite(button1Obj, type == sortTypes[0] ? "common_btn_04" : "common_btn_01");
		GameView.UpdateAllSprite(button2Obj, type == sortTypes[1] ? "common_btn_04": "common_btn_01");
		GameView.UpdateAllSprite(button3Obj, type == sortTypes[2] ? "common_btn_04" : "common_btn_01");
								
		// Each button passes its own value to the callback, so a click reports the type that
		// button stands for.
		GameView.UpdateButtonAction(button1Obj, callback, sortTypes[0], 1);
		GameView.UpdateButtonAction(button2Obj, callback, sortTypes[1], 1);
		GameView.UpdateButtonAction(button3Obj, callback, sortTypes[2], 1);
   	}
   	
   	private void SetTarget(int type)
    {
   		GameObject obj = ButtonLockObj;
   		
    	GameObject button1Obj = CustomGameObject.FindChild(obj, "Button1");
		GameObject button2Obj = CustomGameObject.FindChild(obj, "Button2");
							
		GameView.UpdateAllSprite(button1Obj, type == 0 ? "common_btn_04" : "common_btn_01");
		GameView.UpdateAllSprite(button2Obj, type == 1 ? "common_btn_04": "common_btn_01");
											
		GameView.UpdateButtonAction(button1Obj, new GameCore.CallbackAndParam(ActionTarget), 0, 1);
		GameView.UpdateButtonAction(button2Obj, new GameCore.CallbackAndParam(ActionTarget), 1, 1);
   	}
   	
   	//--------------------------------------------------------------------------------------
   	
	public void Action1()
	{		
		// The routine closes the window itself once every member has been processed.
		GameCore.instance.StartCoroutine(PartyEquipChange(true));
	}

	public void Action2()
	{			
		GameCore.instance.StartCoroutine(PartyEquipChange(false));
	}
	
	public override void ActionOK()
	{	
		GameCore.instance.StartCoroutine(PartyEquipChange());
	}
	
	public void ActionAttackType(object param)
	{
		int type = (int)param;
		// Clicking the current choice again does nothing; otherwise the stored type changes and
		// the row is redrawn.
		if( type != equipAutoExeData.atkType)
		{
			equipAutoExeData.atkType = type;
			SetButtons(ButtonAtkObj, type, new GameCore.CallbackAndParam(ActionAttackType), AttackSortTypes);
		}
	}
	
	public void ActionDeffenceType(object param)
	{
		int type = (int)param;
		if( type != equipAutoExeData.defType)
		{
			equipAutoExeData.defType = type;
			SetButtons(ButtonDefObj, type, new GameCore.CallbackAndParam(ActionDeffenceType), DeffenceSortTypes);
		}
	}
	
	public void ActionAccesaryType(object param)
	{
		int type = (int)param;
		if( type != equipAutoExeData.acsType)
		{
			equipAutoExeData.acsType = type;
			SetButtons(ButtonAcsObj, type, new GameCore.CallbackAndParam(ActionAccesaryType), AccesarySortTypes);
		}
	}
	
	public void ActionTarget(object param)
	{
		// Value 0 clears isTargetAll and 1 sets it; the same value then picks which button is
		// highlighted.
		bool type = (int)param > 0;
		equipAutoExeData.isTargetAll = type;
		SetTarget((int)param);
	}
}
