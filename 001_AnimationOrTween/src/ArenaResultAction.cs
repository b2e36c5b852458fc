/*
 * Shows the win or lose result of an arena battle, read from a JSON string. Init parses the money,
 * medal and rank point changes and the reward list. It then fills either the win or the lose
 * layout, depending on type, and adds the rank-change section when the stored previous rank
 * differs from the current one. The single button first skips every position tween and, on its
 * next press, returns to the arena top screen. When the rank-change section has a position tween,
 * the button stays hidden until that tween ends; then any parsed rewards are listed in a pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 結果画面
/// </summary>
public class ArenaResultAction : CommonUIAction
{
#region プロパティ

	private List<GameRewardModel> rewards = new List<GameRewardModel>();
	/// <summary>
	/// Starts false, so the first press skips the animations; once true, the button goes
	/// straight back to the top screen.
	/// </summary>
	private bool isAfterSkip = false;

	private int type;
	private JsonObject json;
	private int addMoney;
	private int addMedal;
	private int addRankPoint;

	private GameObject BgEffect {
		get { return CustomGameObject.FindChild (this.gameObject, "MainPanel/Eff"); }
	}
	private GameObject ButtonObj {
		get{ return CustomGameObject.FindChild(MainPanel, "Button"); }
	}
	private GameObject Selection2Obj {
		get{ return CustomGameObject.FindChild(MainPanel, "Selection2"); }
	}
#endregion
#region メソッド

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="parent">Parent.</param>
	/// <param name="depth">Depth.</param>
	/// <param name="type">Type.</param>
	/// <param name="data">Data.</param>
	public static GameObject Create (GameObject parent, int depth, int type, string data)
	{
		GameObject obj = GameView.CreateUIPanel<ArenaResultAction> ("Arena/ArenaResult", parent, -1);
		obj.GetComponent<ArenaResultAction> ().Init (type, data);
		obj.GetComponent<ArenaResultAction> ().UpdateUI ();

		return obj;
	}	

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="data">Data.</param>
	public void Init (int type, string data)
	{
		json = new JsonObject (data);
		addMoney = json.GetInt("add_money");
		addMedal = json.GetInt("add_medal");
		addRankPoint = json.GetInt("add_rank_point");
		// Each reward entry becomes a GameRewardModel built from its type, id and value, with the
		// remaining three arguments set to zero.
		List<object> reward = json.GetList("reward");
		foreach(object obj in reward){
			JsonObject rewardJson = new JsonObject(obj);
			GameRewardModel model = new GameRewardModel(
			                                            rewardJson.GetInt("type")
			                                            , rewardJson.GetInt("id")
			                                            , rewardJson.GetInt("value")
			                                            , 0
			                                            , 0
			                                            , 0);
			rewards.Add(model);
		}
		this.type = type;
		InitDepth ();
		// Type 1 selects the win layout, and any other value selects the lose layout. Rewards are
		// parsed first, so they are ready for the rank-change path.
		if (this.type == 1) {
			InitWin ();
		} else {
			InitLose ();
		}
		// GameValue.prevRank has to hold the rank from before the battle. When it equals the
		// current rank, no rank-change section is shown.
		int prevRank = GameValue.prevRank;
		int nowRank = MasterArenaBattleRankModel.GetMyRankData ().rank;
		if (prevRank != nowRank) {
			InitRankup (prevRank, nowRank);
		}
		// The button is bound last, after the layouts have been filled.
		GameView.UpdateButtonAction (ButtonObj, this.Action, 1);
	}

	public void UpdateUI ()
	{
		UpdateBg ();
	}

	/// <summary>
	/// 処理 
	/// </summary>
	public void Action ()
	{
		if (isAfterSkip) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().Top ());
		} else {

			//アニメーションをスキップ
			var twp = base.gameObject.GetComponentsInChildren<TweenPosition>();
			foreach (TweenPosition obj in twp)
			{
				obj.ResetToBeginning ();
				obj.enabled = false;
			}

			CustomGameObject.SetPositionY (CustomGameObject.FindChild (this.MainPanel, "Lose"), 379.2f);
			CustomGameObject.SetPositionY (CustomGameObject.FindChild (this.MainPanel, "Win"), 379.2f);
			CustomGameObject.SetPositionX (CustomGameObject.FindChild (this.MainPanel, "Selection1"), 0f);
			CustomGameObject.SetPositionX (CustomGameObject.FindChild (this.MainPanel, "Selection2"), 0f);

			// Relabelling the button makes the second press, which goes to the top screen, read as
			// a back button.
			isAfterSkip = true;
			CustomGameObject.FindChild (MainPanel, "Button/Label")
				.GetComponent<UILabel> ().text = "戻る";
		}
	}

	///<summary>
	/// 初期化
	///</summary>
	///
	public void InitWin ()
	{
		CustomGameObject.FindChild (this.MainPanel, "Lose").SetActive (false);
		// On a win, every value gets a plus sign and yellow colour, whatever its sign.
		CustomGameObject.FindChild (this.MainPanel, "Selection1/PointValue")
			.GetComponent<UILabel> ().text = "+[FFFF00]" + addRankPoint + "[-]ポイント";
		CustomGameObject.FindChild (this.MainPanel, "Selection1/MedalValue")
			.GetComponent<UILabel> ().text = "+[FFFF00]" + addMedal + "[-]メダル";
		CustomGameObject.FindChild (this.MainPanel, "Selection1/GoldValue")
			.GetComponent<UILabel> ().text = "+[FFFF00]" + addMoney + "[-]G";
		// The extra text appears only when IsLastArenaBattleRankAndPoint is true and the win
		// earned zero rank points.
		if(MasterArenaBattleRankModel.IsLastArenaBattleRankAndPoint() && addRankPoint == 0 )
		{
			CustomGameObject.FindChild (this.MainPanel, "ExtentionText").SetActive (true);
		}
	}

	public void InitLose ()
	{
		CustomGameObject.FindChild (this.MainPanel, "Win").SetActive (false);
		// On a loss, a value of zero or less is shown in red without a plus, and a positive value
		// in yellow with a plus. For example, addMedal -3 gives [FF0000]-3[-]メダル and 5 gives
		// +[FFFF00]5[-]メダル.
		CustomGameObject.FindChild (this.MainPanel, "Selection1/PointValue")
			.GetComponent<UILabel> ().text = addRankPoint <= 0 ? "[FF0000]" + addRankPoint + "[-]ポイント" : "+[FFFF00]" + addRankPoint + "[-]ポイント";
		CustomGameObject.FindChild (this.MainPanel, "Selection1/MedalValue")
			.GetComponent<UILabel> ().text = addMedal <= 0 ? "[FF0000]" + addMedal + "[-]メダル" : "+[FFFF00]" + addMedal + "[-]メダル";
		CustomGameObject.FindChild (this.MainPanel, "Selection1/GoldValue")
			.GetComponent<UILabel> ().text = addMoney <= 0 ? "[FF0000]" + addMoney + "[-]G" : "+[FFFF00]" + addMoney + "[-]G";
		// The background effect is turned off only for losses.
		BgEffect.SetActive (false);
	}

	public void InitRankup (int prevRank, int nowRank)
	{
		Selection2Obj.SetActive (true);
		CustomGameObject.FindChild (this.MainPanel, "Selection2/Before")
			.GetComponent<UILabel> ().text = MasterArenaBattleRankModel.GetArenaBattleRank (prevRank).rankName ();
		CustomGameObject.FindChild (this.MainPanel, "Selection2/After")
			.GetComponent<UILabel> ().text = MasterArenaBattleRankModel.GetArenaBattleRank (nowRank).rankName ();
		TweenPosition tp = Selection2Obj.GetComponent<TweenPosition> ();
		// If the section has a position tween, the button is hidden and AnimationEnd brings it
		// back when the tween finishes. Without a tween, the button stays active and AnimationEnd
		// is never attached.
		if (tp != null) {
			tp.AddOnFinished (this.AnimationEnd);
			this.ButtonObj.SetActive (false);
		}
	}


	public void Play ()
	{
		var twp = base.gameObject.GetComponentsInChildren<TweenPosition>();
		foreach (TweenPosition obj in twp)
		{
			// When type is 2, tweens in group 1 get a fixed start delay and the others start at
			// once. Every tween of each of the three kinds is then played forward.
			if (obj.tweenGroup == 1 && type == 2)
			{
				obj.delay = 0.79999995f;
			}
			obj.PlayForward();
		}
		
		var scale = base.gameObject.GetComponentsInChildren<TweenScale>();
		foreach (TweenScale obj in scale)
		{
			if (obj.tweenGroup == 1 && type == 2)
			{
				obj.delay = 0.79999995f;
			}
			obj.PlayForward();
		}
		
		var rotation = base.gameObject.GetComponentsInChildren<TweenRotation>();
		foreach (TweenRotation obj in rotation)
		{
			if (obj.tweenGroup == 1 && type == 2)
			{
				obj.delay = 0.79999995f;
			}
			obj.PlayForward();
		}
	}

	/// <summary>
	/// 背景の表示
	/// </summary>
	public void UpdateBg ()
	{
		BgSprite.atlas = GameCore.instance.CreateAtlas ("bg_30", false).GetComponent<UIAtlas> ();
		BgSprite.spriteName = "main";
	}

	/// <summary>
	/// Returns false without showing anything when no rewards were parsed. Otherwise it opens the
	/// reward list pop-up and returns true.
	/// </summary>
	public bool CheckShowReward ()
	{
		int rewardCount = rewards.Count;
		if (rewardCount <= 0) {
			return false;
		}
				
		WarningAction.CreateRewardList ("ランクアップ報酬", rewards);
		return true;
	}

	private void AnimationEnd ()
	{
		// The return value is ignored, so the button comes back whether or not a reward pop-up
		// opened.
		CheckShowReward ();
		
		this.ButtonObj.SetActive (true);
	}
#endregion

}
