/*
 * Sets up the home coop button from GameValue.openCoop. When coop is open, it shows the CP pips,
 * toggles the help icon and loads BattleUnionController.DataLoad on press. When coop is closed, it
 * stops the tweens, hides the help icon and grays the button without a press handler.
 */
using UnityEngine;

public class ButtonCoopAction : MonoBehaviour {
	[SerializeField]
	private UITweener[] animTween;

	void Start() {
		if (GameValue.openCoop == true) {
			int nowBp = UserModel.myUser.coopNowCp;
			var HelpIcon = CustomGameObject.FindChild(this.gameObject,"Coop_help"); 
			// The help icon shows only when some CoopGameHelpModel entry has isFriend true.
			HelpIcon.SetActive(CoopGameHelpModel.Find(x => { bool e = true;return x.isFriend==e;}) != null);
			// Each pip has three states: pip k is off while nowBp is below k, on up to k + 4, and
			// over beyond that. For nowBp 7, Bp1 and Bp2 show header_bp_over and Bp3 to Bp5 show
			// header_bp_on.
			CustomGameObject.FindChild (this.gameObject, "CpBase/Bp1").GetComponent<UISprite> ().spriteName = nowBp <= 0 ? "header_bp_off" : nowBp <= 5 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild (this.gameObject, "CpBase/Bp2").GetComponent<UISprite> ().spriteName = nowBp <= 1 ? "header_bp_off" : nowBp <= 6 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild (this.gameObject, "CpBase/Bp3").GetComponent<UISprite> ().spriteName = nowBp <= 2 ? "header_bp_off" : nowBp <= 7 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild (this.gameObject, "CpBase/Bp4").GetComponent<UISprite> ().spriteName = nowBp <= 3 ? "header_bp_off" : nowBp <= 8 ? "header_bp_on" : "header_bp_over";
			CustomGameObject.FindChild (this.gameObject, "CpBase/Bp5").GetComponent<UISprite> ().spriteName = nowBp <= 4 ? "header_bp_off" : nowBp <= 9 ? "header_bp_on" : "header_bp_over";
			GameView.UpdateButtonAction (this.gameObject, OnPressButton, COMMON_BUTTON.HOME);
		} else {
			foreach (var anim in animTween) {
				anim.enabled = false;
			}
			CustomGameObject.FindChild(this.gameObject,"Coop_help").SetActive(false);
			GameView.UpdateAllColor (this.gameObject, Color.gray, false);
		}
	}

	// ボタン押下
	private void OnPressButton() {

		if (!GameValue.openCoop) {
			return;
		}

		GameCore.instance.StartCoroutine (
			GameCore.instance.LoadC<BattleUnionController> ().DataLoad ()
		);
	}
}
