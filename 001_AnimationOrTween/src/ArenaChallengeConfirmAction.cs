/*
 * Party check before an arena challenge. Create builds the "Window/ArenaChallengeConfirm" panel
 * but attaches, initialises and plays an ArenaConfirmAction component on it. In this class, detail
 * checks the selected party. UpdateUI hooks SetDetailText to party changes and shows arena points.
 * ActionOK repeats the party checks before it starts RankBattle and closes the window.
 */
using UnityEngine;

public class ArenaChallengeConfirmAction : CommonWindowAction {
	
	public static GameObject Create(GameObject parent, int depth){
		GameObject gameObject = GameView.CreatePanel("Window/ArenaChallengeConfirm", parent, depth);
		gameObject.AddComponent<ArenaConfirmAction>();
		gameObject.GetComponent<ArenaConfirmAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		gameObject.GetComponent<ArenaConfirmAction>().Init();
		gameObject.GetComponent< ArenaConfirmAction >().UpdateUI();
		gameObject.GetComponent< ArenaConfirmAction >().PlayWindow();
		return gameObject;
	}

	protected override string title { get { return "パーティ確認"; } }
	protected override string detail { get {
			// The checks run in order: a missing party first, then a failed CheckArena. Only a
			// party that passes both gets the challenge prompt.
			if(UserPartyModel.GetNowSelect() == null) {
				return "[FF0000]パーティが有効ではありません！[-]";
			}
			if(UserPartyModel.GetNowSelect().CheckArena() == false) {
				return "[FF0000]同一ユニットがパーティにいます！[-]";
			}
			return "挑戦しますか？"; } }
	
	
	protected override string buttonTextNG { get { return "閉じる"; } }

	public void UpdateUI(){
		UnitPartyAction unitParty = Party.GetComponent<UnitPartyAction>();
		if(unitParty != null){
			// With this callback, the Detail label is refreshed whenever the party is edited in
			// the window.
			unitParty.callbackPartyChange = SetDetailText;
		}

		SetDetailText();
		// Shows current over maximum arena points. For example, 3 and 5 give "3/5".
		CustomGameObject.FindChild(Window, "Detail2").GetComponent<UILabel>().text = UserModel.myUser.arenaNowPoint + "/" + UserModel.myUser.arenaMaxPoint;
	}

	public void SetDetailText(){
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
	}
	public override void ActionOK(){
		// These are the same guards as in detail, so OK does nothing while the label shows an
		// error.
		if(UserPartyModel.GetNowSelect() == null){
			return;
		}
		if(UserPartyModel.GetNowSelect().CheckArena() == false){
			return;
		}
		// The coroutine runs on GameCore.instance, so destroying this window does not stop it.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankBattle());
		Destroy(this.gameObject);
	}
}
