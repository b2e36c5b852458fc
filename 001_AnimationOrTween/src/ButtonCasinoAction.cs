/*
 * Enables the casino button only when the master define OPEN_CASINO_MODE equals 1. Otherwise the
 * button is grayed, its animations are stopped and no press handler is registered.
 */
using UnityEngine;

public class ButtonCasinoAction : MonoBehaviour {

	private bool isCasinoOpen;
	[SerializeField]
	UISpriteAnimation spriteAnim;
	[SerializeField]
	UITweener[] animTween;

	void Start () {
		isCasinoOpen = (MasterDefineModel.GetValueToInt("OPEN_CASINO_MODE") == 1);
		if (!isCasinoOpen) {
			GameView.UpdateAllColor(this.gameObject, Color.gray, false);
			spriteAnim.enabled = false;
			foreach (var anim in animTween) {
				anim.enabled = false;
			}
		} else {
			GameView.UpdateButtonAction (this.gameObject, OnPressButton, COMMON_BUTTON.HOME);
		}
	}

	// ボタン押下
	private void OnPressButton() {
		// Rechecks the flag read in Start, so a press does nothing while the casino is closed.
		if(!isCasinoOpen){
			return;
		}
		GameCore.instance.StartCoroutine (GameCore.instance.LoadC<CasinoController> ().CasinoTop ());

	}
}
