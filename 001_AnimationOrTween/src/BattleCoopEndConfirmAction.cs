/*
 * Asks whether to give up a cooperative battle, which counts as a defeat. Create builds the
 * warning panel one depth above the request, then runs Init and PlayWindow without an UpdateUI
 * step. OK halts battle processing, restores normal speed, starts BattleUnionController.End and
 * closes the window. NG is left to the base class.
 */
using UnityEngine;

public class BattleCoopEndConfirmAction : CommonWindowAction {

	public static GameObject Create(GameObject parent, int depth){
		GameObject gameObject = GameView.CreatePanel("Window/Warning", parent, depth);
		gameObject.AddComponent<BattleCoopEndConfirmAction>();
		gameObject.GetComponent<BattleCoopEndConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		gameObject.GetComponent< BattleCoopEndConfirmAction >().Init();
		gameObject.GetComponent< BattleCoopEndConfirmAction >().PlayWindow();
		return gameObject;
	}

	protected override string title { get { return "あきらめる"; } }
	protected override string detail { get { return "あきらめますか？\nあきらめると、敗北扱いとなります。\nそれでもあきらめますか？\n\n※CPを消費して再挑戦可能です"; } }
	protected override string buttonTextOK { get { return "あきらめる"; } }
	protected override string buttonTextNG { get { return "あきらめない"; } }

	public override void ActionOK(){
		// All coroutines on GameCore stop first. End is started afterwards, so the stop does not
		// cancel it.
		GameCore.instance.StopAllCoroutines();
		// Time.timeScale affects all scaled time in Unity, so it is set back to the game's default
		// before the end sequence.
		Time.timeScale = GameCore.instance.GetDefaultGameSpeed();
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().End());
		Destroy(this.gameObject);
	}
}
