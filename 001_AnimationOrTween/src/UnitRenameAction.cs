/*
 * Opens the unit rename window. Create builds the panel, stores the unit, wires the input button
 * to ActionRename, sets ActionClose as the NG callback, then grows the window from near-zero scale
 * with its TweenScale.
 */
using UnityEngine;

public class UnitRenameAction : CommonWindowAction {
	public UserUnitModel renameUserUnit;

	public static GameObject Create(int depth, UserUnitModel userUnit){
		GameObject unitRenameObj = GameView.CreatePanel("Unit/UnitRenameWindow", GameCore.instance.Main, depth);
		unitRenameObj.AddComponent<UnitRenameAction>();
		// The inner panel sits one depth above the window panel, so it draws on top.
		unitRenameObj.GetComponent<UnitRenameAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		unitRenameObj.GetComponent<UnitRenameAction>().renameUserUnit = userUnit;
		unitRenameObj.GetComponent<UnitRenameAction>().UpdateUI();
		unitRenameObj.GetComponent<UnitRenameAction>().callbackNG = unitRenameObj.GetComponent<UnitRenameAction>().ActionClose;
		
		unitRenameObj.GetComponent<UnitRenameAction>().UpdateConfirmButton();
		
		// アクティブ化
		CustomGameObject.SetScale(unitRenameObj.GetComponent<UnitRenameAction>().Window, 0.001f);
		unitRenameObj.GetComponent<UnitRenameAction>().Window.GetComponent<TweenScale>().PlayForward();

		return unitRenameObj;
	}

	public void UpdateUI(){
		GameView.UpdateButtonAction(CustomGameObject.FindChild(Window, "Input/Button"), ActionRename);
	}

	public void ActionRename()
	{
		// GameValue.tempString is the value Rename receives as the new name; an empty value starts
		// no request.
		if(GameValue.tempString == string.Empty){
			return;
		}

		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<UnitController> ().Rename(renameUserUnit, GameValue.tempString));
	}
}
