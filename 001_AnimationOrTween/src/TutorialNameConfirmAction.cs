/*
 * Asks the player to confirm the name held in GameValue.tempString, and on OK starts the rename
 * request on the tutorial controller.
 */
using UnityEngine;


public class TutorialNameConfirmAction : CommonWindowAction 
{
	public static GameObject Create(int depth)
	{
		var obj = GameView.CreatePanel("Window/Warning", GameCore.instance.Main, depth);
		obj.AddComponent<TutorialNameConfirmAction>();
		obj.GetComponent<TutorialNameConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		obj.GetComponent<TutorialNameConfirmAction>().Init();
		obj.GetComponent<TutorialNameConfirmAction>().UpdateUI();
		obj.GetComponent<TutorialNameConfirmAction>().PlayWindow();
		return obj;
	}
	
	protected override string title { get { return "確認"; } }
	protected override string detail { get { return "[FFFF00]" + GameValue.tempString + "[-]\n\n名前はこれでよろしいでしょうか？"; } }
	
	public void UpdateUI()
	{
	}

	public override void ActionOK()
	{
		// Unlike the other windows, OK does not destroy this window here.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<TutorialController>().ExecuteRename());
	}
}
