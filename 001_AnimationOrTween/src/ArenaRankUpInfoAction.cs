/*
 * Confirm window for an arena rank-up battle. Create passes a troop string to Init(string), which
 * places one enemy doll per underscore-separated id and then runs the normal Init. Detail checks
 * points, then party validity, then duplicate units. ActionOK repeats the same three guards in
 * that order before it starts RankUpBattle and destroys the window. When points are short at init
 * time, the window switches to single-button mode.
 */
using UnityEngine;

public class ArenaRankUpInfoAction : CommonWindowAction {

	public static GameObject Create(GameObject parent, int depth, string troops){
		GameObject gameObject = GameView.CreatePanel("Window/ArenaRankUpInfo", parent, depth);
		gameObject.AddComponent<ArenaRankUpInfoAction>();

		gameObject.GetComponent<ArenaRankUpInfoAction>().MainPanel.GetComponent<UIPanel>().depth = depth + 1;
		gameObject.GetComponent<ArenaRankUpInfoAction>().Init(troops);
		gameObject.GetComponent< ArenaRankUpInfoAction >().UpdateUI();
		gameObject.GetComponent< ArenaRankUpInfoAction >().PlayWindow();
		return gameObject;
	}



	protected override string title { get { return "ランクアップバトル"; } }
	protected override string detail { get {
			if(UserModel.myUser.checkPlayRankUpBattle == false) {
				return "[FF0000]ポイントが足りません！[-]";
			}
			if(UserPartyModel.GetNowSelect() == null) {
				return "[FF0000]パーティが有効ではありません！[-]";
			}
			if(UserPartyModel.GetNowSelect().CheckArena() == false) {
				return "[FF0000]同一ユニットがパーティにいます！[-]";
			}
			return "挑戦しますか？"; } }

	protected override string buttonTextNG { get { return "閉じる"; } }

	public void Init(string troops){
		// For example, "12_7_30" gives three ids. Every piece must parse as an int, or int.Parse
		// throws FormatException, and that includes an empty troops string, which splits into one
		// empty piece.
		string[] troopList = troops.Split('_');
		int i = 1;
		foreach(string trooper in troopList){
			// Dolls are spaced 120 apart from x -180, at y 220. For example, three troops land at
			// -180, -60 and 60.
			EnemyDollAction.Create(Window, int.Parse(trooper), -180 + (i-1) * 120, 220);
			i++;
		}
		Init();
		// Points are checked only here at init. If points change later, single mode stays as it
		// was set.
		if(UserModel.myUser.checkPlayRankUpBattle == false) {
			SingleMode();
		}
	}

	public void UpdateUI(){
	    UnitPartyAction unitParty = Party.GetComponent<UnitPartyAction>();
	    if (unitParty != null){
	        // Party edits inside the window rewrite both labels through SetDetailText.
	        unitParty.callbackPartyChange = SetDetailText;
	    }

	    SetDetailText();

		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;
		CustomGameObject.FindChild(Window, "Detail2").GetComponent<UILabel>().text = UserModel.myUser.arenaNowPoint + "/" + UserModel.myUser.arenaMaxPoint;
	}

	public void SetDetailText(){
		CustomGameObject.FindChild(Window, "Detail").GetComponent<UILabel>().text = detail;

		CustomGameObject.FindChild(Window, "Detail2").GetComponent<UILabel>().text = UserModel.myUser.arenaNowPoint + "/" + UserModel.myUser.arenaMaxPoint;
	}

	
	public override void ActionOK(){
		// Same order as detail, so a points shortage is reported and blocks play before any party
		// problem.
		if(UserModel.myUser.checkPlayRankUpBattle == false) {
			return;
		}
		if(UserPartyModel.GetNowSelect() == null){
			return;
		}
		if(UserPartyModel.GetNowSelect().CheckArena() == false){
			return;
		}
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<ArenaController>().RankUpBattle());
		Destroy(this.gameObject);
	}
}
