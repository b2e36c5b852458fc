/*
 * Opens the battle end window with a hint title and text, after setting the footer selection to 3.
 * Choosing NG starts BattleController's LoseResult and closes the window.
 */
using UnityEngine;

public class BattleHintAction : CommonWindowAction
{
	public static GameObject Create(GameObject parent, int depth, string title, string hint)
	{
		GameCore.instance.SetSelectFooter(3);
		GameObject gameObject = GameView.CreatePanel("Battle/EndWindow", parent, depth);
		gameObject.AddComponent<BattleHintAction>();
		gameObject.GetComponent<BattleHintAction>().SettingDepth();
		gameObject.GetComponent<BattleHintAction>().UpdateUI();
		gameObject.GetComponent<BattleHintAction>().SettingTitle(title);
		gameObject.GetComponent<BattleHintAction>().SettingDetail(hint);
		return gameObject;
	}

	public void UpdateUI()
	{
	}

	public override void ActionNG()
	{
		// The coroutine runs on GameCore, so it does not depend on this window after ActionClose.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleController>().LoseResult());
		ActionClose();
	}
}
