/*
 * Builds the cooperative-battle result panel from a JSON string and runs its reward reveal. Create
 * instantiates the panel. Init then reads coop_result_info into fields and lays out the win view
 * or the lose view. The win view has reward boxes for the host, the MVP and the local player's
 * damage rank, plus the first-meeting reward text. Init also wires the button that reloads
 * BattleUnionController. The reward and user lists are rebuilt from the stored json on every
 * property read, so isHost, isMvp and lastUserId each parse it again. Create does not call Play,
 * which opens the boxes through staggered coroutines and then shows the button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CoopResultAction : CommonAction
{
	public static MasterDungeonModel masterDungeon;
	/// <summary>
	/// The whole result payload is kept so the reward and user-info properties can read coop_reward
	/// and coop_user_info after Init has returned.
	/// </summary>
	private JsonObject json;
	/// <summary>
	/// A value of 1 selects the win layout in Init; any other value selects the lose layout.
	/// </summary>
	private int type;

	/// <summary>
	/// Read from coop_result_info. coopMasterEvent looks up the event model by this id to get
	/// reward lists and the background atlas.
	/// </summary>
	private int coopMasterEventId;
	private int time;
	/// <summary>
	/// Only the win view uses this count and meetGamePoint, and only while the meet count is below
	/// the cap.
	/// </summary>
	private int meetUserCount;
	private int meetGamePoint;


	/// <summary>
	/// Init must run before UpdateUI. afterFlag only picks the DataLoad argument the button passes:
	/// 3 when true, 1 otherwise.
	/// </summary>
	public static GameObject Create(GameObject parent, int depth, int type, string data, bool afterFlag = false)
	{
		GameObject ret = GameView.CreatePanel ("Coop/CoopResult", parent, depth);
		CoopResultAction cor = CustomGameObject.AddComponentSafe<CoopResultAction> (ret);
		cor.Init (type, data, afterFlag);
		cor.UpdateUI ();
		return ret;
	}
		

	/// <summary>
	/// Compares against COOP_MEET_COUNT_MAX. For example, with a maximum of 10, a count of 10 or
	/// more switches the win view to the cap message.
	/// </summary>
	private bool isMeetMax{
		get{
			return UserModel.myUser.coopMeetCount >= MasterDefineModel.GetValueToInt ("COOP_MEET_COUNT_MAX");
		}
	}

	/// <summary>
	/// Found again on each access. Only InitLose uses it, to turn the effect off.
	/// </summary>
	private GameObject BgEffect {
		get{ return CustomGameObject.FindChild (base.gameObject,"MainPanel/Eff"); }
	}

	public void Init(int type, string data, bool afterFlag)
	{
		// Puts MainPanel one depth above this panel's own UIPanel so its content draws over the
		// background.
		MainPanel.GetComponent<UIPanel> ().depth = base.gameObject.GetComponent<UIPanel> ().depth + 1;
		json = new JsonObject (data);
		this.type = type;
		JsonObject coopResultInfoJson = new JsonObject (json.GetObject("coop_result_info"));
		coopMasterEventId = coopResultInfoJson.GetInt ("coop_master_event_id");
		time = coopResultInfoJson.GetInt ("time");
		meetUserCount = coopResultInfoJson.GetInt ("meet_user_count");
		meetGamePoint = coopResultInfoJson.GetInt ("meet_game_point");

		// Selection4 is enabled for both outcomes. The win view fills its Title and Name children;
		// the lose view shows only its Info child.
		CustomGameObject.FindChild (MainPanel, "Selection4").SetActive (true);

		if (this.type == 1)
		{
			InitWin ();
		} else {
			InitLose ();
		}
		UpdateBg ();
		// The lambda captures afterFlag, so the DataLoad argument is fixed when Init runs. The
		// coroutine runs on GameCore's instance, not on this component.
		GameView.UpdateButtonAction (CustomGameObject.FindChild (MainPanel, "Button"), () => {
			GameCore.instance.StartCoroutine(GameCore.instance.LoadC<BattleUnionController>().DataLoad(afterFlag ? 3 : 1));
			}
		);
	}

	public void InitWin(){
		CustomGameObject.FindChild (MainPanel, "Selection1/Time").GetComponent<UILabel> ().text = XDate.ConvertTime2TimeText2(time);
		// Mode 1 fills the host box and mode 3 the MVP box. Mode 2 with the default rank 0 fills
		// the box for the local player's own damage rank.
		SetItem ("Selection2/Host",1);
		SetItem ("Selection2/Mvp",3);
		SetItem ("Selection3/Mvp",2);

		// Three cases: below the cap with no new players met, below the cap with some met (the
		// count and meetGamePoint are shown), or the cap message.
		if( !isMeetMax ){
			if (meetUserCount <= 0) {
				CustomGameObject.FindChild (MainPanel, "Selection4/Title").GetComponent<UILabel> ().text = "今回初めて会ったプレイヤーはいませんでした。";
				CustomGameObject.FindChild (MainPanel, "Selection4/Name").GetComponent<UILabel> ().text = string.Empty;
			} else {
				CustomGameObject.FindChild (MainPanel, "Selection4/Title").GetComponent<UILabel> ().text = string.Format ("初めて会ったプレイヤーが{0}人いました。", meetUserCount);
				CustomGameObject.FindChild (MainPanel, "Selection4/Name").GetComponent<UILabel> ().text = string.Format ("魔王石 [FFFF00]{0} [-]個プレゼント！", meetGamePoint);
			}
		}else{
			CustomGameObject.FindChild (MainPanel, "Selection4/Title").GetComponent<UILabel> ().text = "初顔合わせ報酬が上限に達しました";
			CustomGameObject.FindChild (MainPanel, "Selection4/Name").GetComponent<UILabel> ().text = string.Empty;
		}
	}

	/// <summary>
	/// Hides the host, MVP, last and meet labels, shows the Info child of Selection2 to Selection4,
	/// and turns off the background effect.
	/// </summary>
	public void InitLose(){
		CustomGameObject.FindChild (MainPanel, "Selection2/Host").SetActive(false);
		CustomGameObject.FindChild (MainPanel, "Selection2/Mvp").SetActive(false);
		CustomGameObject.FindChild (MainPanel, "Selection2/Last").SetActive(false);
		CustomGameObject.FindChild (MainPanel, "Selection3/Mvp").SetActive(false);
		CustomGameObject.FindChild (MainPanel, "Selection4/Title").SetActive(false);
		CustomGameObject.FindChild (MainPanel, "Selection4/Name").SetActive(false);

		CustomGameObject.FindChild (MainPanel, "Selection2/Info").SetActive(true);
		CustomGameObject.FindChild (MainPanel, "Selection3/Info").SetActive(true);
		CustomGameObject.FindChild (MainPanel, "Selection4/Info").SetActive(true);

		BgEffect.SetActive(false);
	}

	/// <summary>
	/// Rebuilt from json on every read. Each coop_reward entry becomes a GameRewardModel built from
	/// type, id, value, mode and rank, with 0 passed as the fourth argument. SetItem matches
	/// entries by mode, and for mode 2 also by rank.
	/// </summary>
	public List<GameRewardModel> coopRewardList{
		get{ 
			var coopRewardListJson = new JsonObject(json.GetObject ("coop_reward"));
			var ret = new List<GameRewardModel> ();
			if (coopRewardListJson != null) {
				var list = coopRewardListJson.GetList ();
				for (int i = 0; i < list.Count; i++) {
					var coopRewardJson = new JsonObject (list [i]);
					ret.Add (new GameRewardModel (coopRewardJson.GetInt ("type"), coopRewardJson.GetInt ("id"), coopRewardJson.GetInt ("value"),0,coopRewardJson.GetInt("mode"),coopRewardJson.GetInt("rank")));
				}
			}
			return ret;
		}
	}

	/// <summary>
	/// Each read returns a new list with one CoopUserInfoModel per coop_user_info entry, so callers
	/// can sort it without affecting later reads.
	/// </summary>
	public List<CoopUserInfoModel> coopUserInfoList{
		get{
			var ret = new List<CoopUserInfoModel> ();
			var infoJson = new JsonObject (json.GetObject ("coop_user_info"));
			if (infoJson != null) {
				var list = infoJson.GetList ();
				for (int i = 0; i < list.Count; i++) {
					ret.Add(new CoopUserInfoModel(list[i]));	
				}
			}
			return ret;
		}
	}

	/// <summary>
	/// userMode 1 marks the host, the same rule SetItem uses to pick the user shown in the host
	/// box.
	/// </summary>
	public bool isHost{
		get{
			var userInfo = coopUserInfoList.Find (x => x.userId == UserModel.myUser.userId);
			return userInfo.userMode == 1;
		}
	}
	/// <summary>
	/// damageRank 1 marks the MVP, matching the mode 3 lookup in SetItem.
	/// </summary>
	public bool isMvp{
		get{
			var userInfo = coopUserInfoList.Find (x => x.userId == UserModel.myUser.userId);
			return userInfo.damageRank == 1;
		}
	}
	/// <summary>
	/// Returns 0 when there are no users. For example, with damageLastTime values 5, 9 and 7, the
	/// user with 9 sorts first and is returned.
	/// </summary>
	public int lastUserId{
		get{
			var userInfoList = coopUserInfoList;
			int id = 0;
			if( userInfoList.Count > 0){
				// Sorts by damageLastTime, newest first, so the player who dealt damage last comes
				// first.
				userInfoList.Sort ((a, b) => { return b.damageLastTime.CompareTo (a.damageLastTime); });
				id = userInfoList [0].userId;
			}
			return id;
		}
	}
	public bool isLast{
		get{
			return UserModel.myUser.userId == lastUserId;
		}
	}


	public void UpdateUI()
	{
		GameView.UpdateAllSprite (CustomGameObject.FindChild (MainPanel, "Title"), "cooperate_result");
	}

	/// <summary>
	/// Delays start at 1 second and grow by 0.5 seconds per box. With host and MVP, the boxes open
	/// at 1.0, 1.5 and 2.0 seconds and the button appears at 2.5. With neither, only Selection3/Mvp
	/// opens, at 1.0, and the button appears at 1.5.
	/// </summary>
	public void Play()
	{
		// This local hides the time field; here it is the running delay in seconds.
		float time = 1;
		if (isHost) {
			StartCoroutine (TreasureAnim (CustomGameObject.FindChild (MainPanel, "Selection2/Host"), time));
			time += 0.5f;
		}
		if (isMvp) {
			StartCoroutine (TreasureAnim (CustomGameObject.FindChild (MainPanel, "Selection2/Mvp"), time));
			time += 0.5f;
		}
		StartCoroutine (TreasureAnim (CustomGameObject.FindChild (MainPanel, "Selection3/Mvp"), time));
		time += 0.5f;

		
		StartCoroutine (ButtonShow (time));
	}

	/// <summary>
	/// Searched by coopMasterEventId on every access. SetItem reads its hostRewardList and
	/// damageRewardList, and UpdateBg reads its bgAtlas.
	/// </summary>
	public CoopMasterEventModel coopMasterEvent{
		get{
			return CoopMasterEventModel.Find (x => x.id == coopMasterEventId);
		}
	}


	/// <summary>
	/// Picks the first master reward, the user to name and the actual reward according to mode. Any
	/// other mode, or mode 2 with a non-zero rank, leaves all three null. The box is drawn with
	/// obj_f_124 when the actual reward's displayName equals the master reward's, and with
	/// obj_f_120 otherwise.
	/// </summary>
	public void SetItem(string targetName, int mode ,int rank = 0){
		GameRewardModel reward = null;
		GameRewardModel masterReward = null;
		CoopUserInfoModel userInfo = null;
		if (mode == 1) {
			masterReward = coopMasterEvent.hostRewardList [0];
			userInfo = coopUserInfoList.Find (x => x.userMode == 1);
			reward = coopRewardList.Find (x => x.mode == mode);
			CustomGameObject.FindChild (MainPanel, targetName + "/Title").GetComponent<UILabel> ().text = "挑戦者";
		} else if (mode == 2 && rank == 0) {
			masterReward = coopMasterEvent.damageRewardList [0];
			userInfo = coopUserInfoList.Find (x => x.userId == UserModel.myUser.userId);
			// For example, a local damageRank of 3 picks the mode 2, rank 3 reward and puts 3 in
			// front of the rank suffix in the title.
			reward = coopRewardList.Find (x => (x.mode == mode && x.rank == userInfo.damageRank));
			CustomGameObject.FindChild (MainPanel, targetName + "/Title").GetComponent<UILabel> ().text = userInfo.damageRank.ToString () + "位";
		} else if (mode == 3) {
			masterReward = coopMasterEvent.damageRewardList [0];
			userInfo = coopUserInfoList.Find (x => x.damageRank == 1);
			reward = coopRewardList.Find (x => x.mode == mode);
			CustomGameObject.FindChild (MainPanel, targetName + "/Title").GetComponent<UILabel> ().text = "MVP";
		}

		bool isExclusive = false;
		if (reward != null && masterReward != null) {
			isExclusive = reward.displayName == masterReward.displayName;
			ItemIconAction it = ItemIconAction.Create (CustomGameObject.FindChild (MainPanel, targetName + "/ItemIconPos"), reward, false);
			it.SetFrameActive (false);
			CustomGameObject.FindChild (MainPanel, targetName + "/Drop").GetComponent<UILabel> ().text = reward.displayName;
		} else {
			Debug.Log ("報酬が正しく設定されていない！");
			CustomGameObject.FindChild (MainPanel, targetName + "/Drop").GetComponent<UILabel> ().text = string.Empty;
		}
		GameView.UpdateAllSprite (CustomGameObject.FindChild (MainPanel, targetName + "/Box"), isExclusive ? "obj_f_124" : "obj_f_120");
		// The icon stays hidden until TreasureAnim enables ItemIconPos.
		CustomGameObject.FindChild (MainPanel, targetName + "/ItemIconPos").SetActive (false);
		CustomGameObject.FindChild (MainPanel, targetName + "/Name").GetComponent<UILabel> ().text = userInfo.userName + string.Empty;
	}

	/// <summary>
	/// Waits the delay (skipped when it is zero or less), plays sound effect 5, and swaps the
	/// closed box sprite for an open one: obj_f_124 becomes obj_f_125 and any other becomes
	/// obj_f_121. It then shows the lights and the item icon.
	/// </summary>
	private IEnumerator TreasureAnim(GameObject treasure, float time)
	{
		if (time > 0) {
			yield return new WaitForSeconds (time);
		}
		GameCore.instance.PlaySE (5);

		var spriteName = CustomGameObject.FindChild (treasure, "Box").GetComponent<UISprite> ().spriteName;

		CustomGameObject.FindChild (treasure, "Box").GetComponent<UISprite> ().spriteName = (spriteName == "obj_f_124") ? "obj_f_125" : "obj_f_121";

		CustomGameObject.FindChild (treasure, "BoxLight").SetActive (true);
		CustomGameObject.FindChild (treasure, "ItemIconPos").SetActive (true);
		CustomGameObject.FindChild (treasure, "Light").SetActive (true);
	}

	private IEnumerator ButtonShow(float time)
	{
		yield return new WaitForSeconds (time);
		CustomGameObject.FindChild (MainPanel, "Button").SetActive (true);
	}

	/// <summary>
	/// The background uses the event's bgAtlas with the sprite named main.
	/// </summary>
	public void UpdateBg()
	{
		CustomGameObject.FindChild (base.gameObject, "Bg").GetComponent<UISprite> ().atlas = coopMasterEvent.bgAtlas;
		CustomGameObject.FindChild (base.gameObject, "Bg").GetComponent<UISprite> ().spriteName = "main";
	}
}
