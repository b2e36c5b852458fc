/*
 * Wires the home button so that a press calls LobiOffcialCommunity.Open.
 */
using UnityEngine;

public class ButtonLobiAction : MonoBehaviour {

	void Start() {
		GameView.UpdateButtonAction (this.gameObject, OnPressButton,COMMON_BUTTON.HOME);
	}

	// ボタン押下
	private void OnPressButton() {
		LobiOffcialCommunity.Open ();


	}
}
