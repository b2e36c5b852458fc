/*
 * Arena version of the dungeon confirm window, reusing the "Window/DungeonConfirm" layout. Create
 * adds this component once and calls Init, UpdateUI and PlayWindow on the returned reference.
 * UpdateUI extends the base by passing false for helper info and filling the rank area with arena
 * points. ActionOK starts RankBattle only when the selected party passes both checks.
 */
using UnityEngine;

public class ArenaConfirmAction : DungeonConfirmAction {

	public static GameObject Create(GameObject parent, int depth){
		GameObject gameObject = GameView.CreatePanel("Window/DungeonConfirm", parent, depth);
		ArenaConfirmAction sCFAction = gameObject.AddComponent<ArenaConfirmAction>();
		sCFAction.MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		sCFAction.Init();
		sCFAction.UpdateUI();
		sCFAction.PlayWindow();
		return gameObject;
	}

	/// <summary>
	/// Errors come before the prompt: a missing party first, then a duplicate unit.
	/// </summary>
	protected override string detail { get {
			if(UserPartyModel.GetNowSelect() == null) {
				return "[FF0000]パーティが有効ではありません！[-]";
			}
			if(UserPartyModel.GetNowSelect().CheckArena() == false) {
				return "[FF0000]同一ユニットがパーティにいます！[-]";
			}
			return "挑戦しますか？"; } }
	protected override string buttonTextOK { get {
			string okMessage = "はい";
			return okMessage; } }
	
	protected override string buttonTextNG { get { return "閉じる"; } }

	public override void UpdateUI(){
		base.UpdateUI();
		UpdateHelperInfo(false);
		// Current over maximum points. For example, 2 of 5 gives "2/5".
		string message = UserModel.myUser.arenaNowPoint + "/" + UserModel.myUser.arenaMaxPoint;
		UpdateRankInfo(true, message);
	}
	
	public override void ActionOK(){
		// Mirrors the checks in detail, so the button does nothing while an error is shown.
		if(UserPartyModel.GetNowSelect() == null){
			return;
		}
		if(UserPartyModel.GetNowSelect().CheckArena() == false){
			return;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankBattle());
		Destroy(this.gameObject);
	}
}
