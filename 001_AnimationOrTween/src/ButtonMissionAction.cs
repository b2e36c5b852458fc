/*
 * Drives the home mission button: a press loads HomeController.OrderDataLoad. Start hides the
 * balloon and count badge, then reveals them from mission data. A coroutine checks the NORMAL,
 * UNIT, BEGINNER and DAILY categories one frame apart and shows the badge at the first category
 * with something not received. The balloon shows the first sorted NORMAL mission's name if that
 * mission is not cleared. Nothing is revealed while UserMissionModel.IsSetOnce is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ButtonMissionAction : MonoBehaviour {

	void Start() {
		GameView.UpdateButtonAction (this.gameObject, OnPressButton, COMMON_BUTTON.HOME);

		InitMissionInfo ();
	}

	// ボタン押下
	private void OnPressButton() {
		GameCore.instance.StartCoroutine (
				GameCore.instance.LoadC<HomeController> ().OrderDataLoad ()
		);
	}

	/// <summary>
	/// These properties look their child up again on every access; nothing is cached.
	/// </summary>
	private GameObject BalloonObj{
		get { return CustomGameObject.FindChild(gameObject, "Baloon"); }
	}
	private UISprite BaloonSprite{
		get{return BalloonObj.GetComponent<UISprite> ();}
	}
	private UILabel BaloonLabel{
		get{return CustomGameObject.FindComponent<UILabel> (BalloonObj, "Title");}
	}
	private UISprite CountSprite {
		get{return CustomGameObject.FindComponent<UISprite> (gameObject, "Count");}
	}

	private void InitMissionInfo(){
		// Without a Baloon child, neither the badge coroutine nor the balloon runs, and the badge
		// keeps its scene state.
		if (BalloonObj == null) {
			return;
		}

		BalloonObj.SetActive (false);
		CountSprite.gameObject.SetActive (false);
		StartCoroutine (CorMissionInfo ());
		MissionInfoNormalFirst ();
	}

	private IEnumerator CorMissionInfo(){
		yield return MissionInfoCountSprite ();
	}
	private IEnumerator MissionInfoCountSprite(){
		if (!UserMissionModel.IsSetOnce) {
			yield break;
		}
		yield return null;
		if (MasterMissionModel.isMissionCategoryNotRecieve (MasterMissionModel.Priority.NORMAL)) {
			CountSprite.gameObject.SetActive (true);
			yield break;
		}

		yield return null;
		if (MasterMissionModel.isMissionCategoryNotRecieve (MasterMissionModel.Priority.UNIT)) {
			CountSprite.gameObject.SetActive (true);
			yield break;
		}

		yield return null;
		if (MasterMissionModel.isMissionCategoryNotRecieve (MasterMissionModel.Priority.BEGINNER)) {
			CountSprite.gameObject.SetActive (true);
			yield break;
		}

		yield return null;
		if (MasterMissionModel.isMissionCategoryNotRecieve (MasterMissionModel.Priority.DAILY)) {
			CountSprite.gameObject.SetActive (true);
			yield break;
		}
	}

	private void MissionInfoNormalFirst(){
		if (!UserMissionModel.IsSetOnce) {
			return;
		}

		const int MissionIndex = 0;

		var models = MasterMissionModel.FindCategoryListSort (MasterMissionModel.Priority.NORMAL);
		if (!CustomList.IsEmpty (models)) {
			var model = models [MissionIndex];
			if (!model.isClear) {
				var msg = model.name;
				msg = CustomString.RemoveNewLine (msg);
				// Names of 21 characters or more become their first 19 characters plus an
				// ellipsis, so a 25-character name is shown as 20 characters.
				if (msg.Length >= 21) {
					msg = msg.Substring (0, 19);
					msg = msg + "…";
				}
				BaloonLabel.text = msg;
				UISpriteCustom.AdjustWidth (BaloonSprite, BaloonLabel,30);
				BalloonObj.SetActive (true);
			}
		}
	}
}
