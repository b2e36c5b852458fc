/*
 * Runs the arena top screen. It wires the rank battle, information, medal exchange, ranking,
 * message and tutorial buttons to ArenaController coroutines. It also fills the bottom info area
 * with the player's rank, point gauge, medal count, season end date and periodic reward text. Init
 * hides the message panel and schedules the end date text to refresh every second. The message
 * button fetches arena messages from the server and shows them one page at a time; each tap on the
 * panel advances a page, and the panel hides when the list runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 闘技場画面
/// </summary>
public class ArenaTopAction : CommonUIAction {

#region プロパティ

	/// <summary>
	/// Index of the message being shown. ActionMessage resets it to 0 before each fetch.
	/// </summary>
	int page = 0;
	List<string> messages = new List<string>();

	public static GameObject Create (GameObject parent, int depth) {
		GameObject obj = GameView.CreateUIPanel<ArenaTopAction> ("Arena/ArenaTop", parent, -1);
		obj.GetComponent<ArenaTopAction>().Init();
		obj.GetComponent<ArenaTopAction>().UpdateUI();
		return obj;
	}
	
	public override void UpdateHeader ()
	{
		// The lamp rule matches the rival list: lamp k is on when arenaNowBp exceeds k-1.
		CustomGameObject.FindChild(Header, "BpBase/Bp1").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp <= 0 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp2").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 1 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp3").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 2 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp4").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 3 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild(Header, "BpBase/Bp5").GetComponent<UISprite>().spriteName = UserModel.myUser.arenaNowBp  <= 4 ? "header_bp_off" : "header_bp_on";
		
		UpdateBackButton();
	}

	// 説明メッセージ用追加変数
	private GameObject MessagePanel { get { return CustomGameObject.FindChild(BottomAnchor,"MessagePanel"); } }
	// ボトムのUI
	private GameObject InfoObj { get{ return CustomGameObject.FindChild(BottomAnchor, "BottomPanel/Info"); }}
	// 定期報酬の残りを表示するラベル
	private UILabel RewardText { get{ return CustomGameObject.FindComponent<UILabel>(InfoObj, "Reword/Text"); }}
	// 定期報酬の報酬
	private UILabel RewardValueText { get{ return CustomGameObject.FindComponent<UILabel>(InfoObj, "Reword/Value"); }}

	/// <summary>
	/// メッセージアクションの処理 
	/// </summary>
	public void ActionMessage ()
	{
		// Clearing the page and the list before the fetch keeps NextMessage from acting on an
		// earlier list.
		this.page = 0;
		this.messages = new List<string>();
		base.StartCoroutine (this.ExecuteMessage ());
	}

	/// <summary>
	/// メッセージを取って来る
	/// </summary>
	/// <returns>The message.</returns>
	public IEnumerator ExecuteMessage ()
	{
		// Clicks stay disabled while the request runs. They are turned back on in the empty-list
		// path and after the first page is shown.
		GameCore.instance.ActiveClick (false);
		yield return null;

		GameApi gameApi = new GameApi ();
		// Requests the arena message scene, using the current game key.
		gameApi.AddParam ("scene", "message/arena");
		gameApi.AddParam ("game_key", GameValue.gameKey);

		yield return base.StartCoroutine (CommonController.ExecuteAndNowLoad (gameApi, false));
		// A null result from the error and maintenance check ends the coroutine at this point.
		JsonObject jsonObject = CommonController.CheckErrorStatusAndMaintenance (gameApi, 0, false);
		if (jsonObject == null) {
			yield break;
		}

		this.messages = jsonObject.GetListToString ("message");
		if (this.messages.Count == 0) {
			GameCore.instance.ActiveClick (true);
			yield break;
		}
		yield return null;
		// The panel is shown only when at least one message came back, so UpdateMessage always
		// finds page 0.
		MessagePanel.SetActive(true);
		this.UpdateMessage ();
		yield return null;

		GameCore.instance.ActiveClick (true);
	}
	
	/// <summary>
	/// メッセージを更新する
	/// </summary>
	private void UpdateMessage ()
	{
		// ExecuteMessage returns early on an empty list, so page 0 exists here.
		CustomGameObject.FindChild (MessagePanel, "Label").GetComponent<UILabel> ().text = this.messages [this.page];
		GameView.UpdateButtonAction (CustomGameObject.FindChild(MessagePanel, "Sprite"), new GameCore.Callback (this.NextMessage), 1);
	}

	/// <summary>
	/// 次のメッセージを表示する
	/// </summary>
	public void NextMessage ()
	{
		this.page++;
		// With 2 messages, page 0 shows first and a tap shows page 1. The next tap makes page 2,
		// which is not below the count, so the panel hides.
		if (this.messages.Count > this.page) {
			this.UpdateMessage ();
		} else {
			MessagePanel.SetActive (false);
		}
	}

	public void Init ()
	{
		MessagePanel.SetActive (false);
		// Calls UpdateInfoDate every second so the end date text stays current.
		SetInterval (1f, new GameCore.Callback(UpdateInfoDate));
	}

	/// <summary>
	/// このシーンのUIを更新する
	/// </summary>
	public void UpdateUI ()
	{
		this.UpdateButtons ();
		UpdateInfo();
		this.UpdateBg ();
	}

	/// <summary>
	/// 下部分の更新(ボタン)
	/// </summary>
	private void UpdateButtons ()
	{
		GameObject buttonObj = Objects;
		GameView.UpdateButtonAction (CustomGameObject.FindChild (buttonObj, "Button1"), new GameCore.Callback (this.ActionRankBattle), 1);
		GameView.UpdateButtonAction (CustomGameObject.FindChild (buttonObj, "Button2"), new GameCore.Callback (this.ActionInfo), 1);
		GameView.UpdateButtonAction (CustomGameObject.FindChild (buttonObj, "Button3"), new GameCore.Callback (this.ActionMedal), 1);
		// Each time this runs, Button4 is hidden and the ranking button is shown.
		CustomGameObject.FindChild(buttonObj, "Button4").SetActive(false);
		// ランキングボタン
		GameView.UpdateButtonAction (CustomGameObject.FindChild (buttonObj, "ButtonRanking"), new GameCore.Callback (this.ActionRanking), 1);
		CustomGameObject.FindChild (buttonObj, "ButtonRanking").SetActive (true);
		// メッセージ
		GameObject infoObj = CustomGameObject.FindChild(BottomAnchor, "BottomPanel/Info");
		GameView.UpdateButtonAction (CustomGameObject.FindChild (infoObj, "Message"), new GameCore.Callback (this.ActionMessage), 1);
		// チュートリアル
		GameView.UpdateButtonAction (CustomGameObject.FindChild (infoObj, "TutorialButton"), new GameCore.Callback (this.ActionTutorialButton), 1);


		// The reward texts are set here together with the buttons, from the player's play count
		// and rank master data.
		RewardText.text = ArenaBattleCountText();
		RewardValueText.text = ArenaBattleRewardValueText();
	}

	public void ActionInfo ()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().Infomation ());
	}

	public void ActionMedal ()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().LoadMedal ());
	}

	public void ActionTicket ()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<GachaController> ().DataLoad (4, true));
	}

	public void ActionRanking ()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().ArenaRankingTop ());
	}

	public void ActionRankBattle ()
	{
		int myBattleRank = UserModel.myUser.arenaBattleRank;
		// LoadRival receives the player's current battle rank.
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().LoadRival (myBattleRank));
	}

	public void ActionTutorialButton ()
	{
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().TutorialFarst ());
	}

	private void UpdateInfo ()
	{
		GameObject info = CustomGameObject.FindChild (BottomAnchor, "BottomPanel/Info");
		CustomGameObject.FindChild (info, "Rank/Value").GetComponent<UILabel> ().text = MasterArenaBattleRankModel.GetMyRankData ().rankName ();
		CustomGameObject.FindChild (info, "Point/Value").GetComponent<UILabel> ().text = UserModel.myUser.arenaNowPoint + " / " + UserModel.myUser.arenaMaxPoint;
		// The ratio is set only when the maximum is above zero, which avoids a division by zero.
		// For example, 30 of 120 points gives 0.25.
		if (UserModel.myUser.arenaMaxPoint > 0) {
			CustomGameObject.FindChild (info, "Gage").GetComponent<UISlider> ().value = ((float)UserModel.myUser.arenaNowPoint / (float)UserModel.myUser.arenaMaxPoint);
		}
		// The gauge is hidden (alpha 0) unless both the current and maximum points are at least 1.
		CustomGameObject.FindChild (info, "Gage").GetComponent<UISlider> ().alpha = (UserModel.myUser.arenaNowPoint >= 1 && UserModel.myUser.arenaMaxPoint >= 1) ? 1f : 0f;
		CustomGameObject.FindChild (info, "Medal/Value").GetComponent<UILabel> ().text = "×" + UserModel.myUser.arenaMedal + string.Empty;
		
		UpdateInfoDate();
	}
	
	private void UpdateInfoDate ()
	{
		GameObject info = CustomGameObject.FindChild (BottomAnchor, "BottomPanel/Info");
		CustomGameObject.FindComponent<UILabel> (info, "Date/Value").text = MasterDefineModel.GetRankBattleEndDateText();
	}

	/// <summary>
	/// 背景の更新
	/// </summary>
	private void UpdateBg ()
	{
		CustomGameObject.FindChild (gameObject, "Bg").GetComponent<UISprite> ().atlas = GameCore.instance.CreateAtlas ("bg_30", false).GetComponent<UIAtlas> ();
		CustomGameObject.FindChild (gameObject, "Bg").GetComponent<UISprite> ().spriteName = "main";
	}

	/// <summary>
	/// シーンのタイトルを取得
	/// </summary>
	/// <returns></returns>
	public override string GetTitleName ()
	{
		return "闘技場";
	}
			
	/// <summary>
	/// あと何回ランクバトルに挑戦すれば定期報酬が受け取れるのかをゲットする
	/// </summary>
	private string ArenaBattleCountText(){
		int myPlayCount = UserModel.myUser.arenaRegularBattleCount;
		// The remaining count is the required regular battle count minus the battles already
		// played. For example, 10 required and 7 played gives あと 3 回; a result of 0 or less
		// switches to the season-end text.
		myPlayCount = MasterDefineModel.GetRankBattleRegularBattleCount() - myPlayCount;
		if(myPlayCount > 0){
			return "（あと " + myPlayCount + " 回挑戦すると定期報酬が受取可能になります）";
		}else{
			return "（シーズン終了時に定期報酬が受取可能です）";
		}
		
	}
	/// <summary>
	/// 報酬の方を出す
	/// </summary>
	/// <returns>The battle reward value text.</returns>
	private string ArenaBattleRewardValueText(){
		MasterArenaBattleRankModel model = MasterArenaBattleRankModel.GetMyRankData();
		List<GameRewardModel> rankRankList = model.GetRewardList(false);
		// When the player's rank has no rewards, the label is left empty. Otherwise only the first
		// reward's display name is shown.
		if(CustomList.IsEmpty(rankRankList)){
			return string.Empty;
		}

		return rankRankList[0].displayName;
	}
#endregion

}
