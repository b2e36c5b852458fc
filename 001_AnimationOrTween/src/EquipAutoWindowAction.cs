/*
 * Shows the single-unit auto-equip window and maps its two buttons to the inherited
 * UnitAllEquipChange routine, with true for Button1 and false for Button2.
 */
using UnityEngine;

public class EquipAutoWindowAction : BaseEquipAutoWindowAction
{
	public static GameObject Create( GameObject parent, int depth, UserUnitModel unit )
	{
		GameObject go = GameView.CreatePanel("Window/AutoEquip", parent, depth);

		go.AddComponent<EquipAutoWindowAction>();
		go.GetComponent<EquipAutoWindowAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		go.GetComponent<EquipAutoWindowAction>().Init( unit );
		go.GetComponent<EquipAutoWindowAction>().UpdateUI();
		go.GetComponent<EquipAutoWindowAction>().PlayWindow();
		
		return go;
	}

	public void UpdateUI()
	{
		GameView.UpdateButtonAction( CustomGameObject.FindChild(Window,"Button1"), new GameCore.Callback(Action1),1);
		GameView.UpdateButtonAction( CustomGameObject.FindChild(Window,"Button2"), new GameCore.Callback(Action2),1);
	}

	// 物理
	public void Action1()
	{			
		// The coroutine runs on GameCore.instance because this object is destroyed on the next
		// line, which would stop any coroutine the object itself owned.
		GameCore.instance.StartCoroutine(UnitAllEquipChange( unit, true ));
		Destroy( gameObject );
	}

	public void Action2()
	{			
		GameCore.instance.StartCoroutine(UnitAllEquipChange( unit, false ));
		Destroy( gameObject );
	}
}
