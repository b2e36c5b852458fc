/*
 * Shows the player's current arena BP on the home arena button as five on/off pips, plus a "+N"
 * label for any excess, and makes a press load ArenaController.Top.
 */
using UnityEngine;

public class ButtonArenaAction : MonoBehaviour {

	void Start() {
		int nowBp = UserModel.myUser.arenaNowBp;
		// Pip k (1 to 5) is lit when nowBp is at least k. For nowBp 3, Bp1 to Bp3 show
		// header_bp_on and Bp4 and Bp5 show header_bp_off.
		CustomGameObject.FindChild (this.gameObject, "BpBase/Bp1").GetComponent<UISprite> ().spriteName = nowBp <= 0 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild (this.gameObject, "BpBase/Bp2").GetComponent<UISprite> ().spriteName = nowBp <= 1 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild (this.gameObject, "BpBase/Bp3").GetComponent<UISprite> ().spriteName = nowBp <= 2 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild (this.gameObject, "BpBase/Bp4").GetComponent<UISprite> ().spriteName = nowBp <= 3 ? "header_bp_off" : "header_bp_on";
		CustomGameObject.FindChild (this.gameObject, "BpBase/Bp5").GetComponent<UISprite> ().spriteName = nowBp <= 4 ? "header_bp_off" : "header_bp_on";

		var maxBp = 5;
		var plusBp = CustomGameObject.FindChild (this.gameObject, "BpBase/BpPlus");
		if (plusBp != null) {
			// Above five, every pip is lit and the label carries the remainder, so nowBp 7 shows
			// "+2".
			if (nowBp > maxBp) {
				plusBp.SetActive (true);
				plusBp.GetComponent<UILabel> ().text = "+" + (nowBp - maxBp);
			} else {
				plusBp.SetActive (false);
			}
		}

		GameView.UpdateButtonAction (this.gameObject, OnPressButton, COMMON_BUTTON.HOME);
	}

	// ボタン押下
	private void OnPressButton() {
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ArenaController> ().Top ());
	}
}
