/*
 * Shows the mail count badge on the home mail button, spins its icon when the count is above zero,
 * and opens the mail list on press.
 */
using UnityEngine;

public class ButtonMailAction : MonoBehaviour {

	void Start() {
		var count = UserMailModel.GetMailCount ();
		// The badge is hidden at zero, though its label below is still set.
		CustomGameObject.FindChild (this.gameObject, "Count").SetActive (count>0);

		CustomGameObject.FindChild (this.gameObject, "Count/Value").GetComponent<UILabel> ().text = count.ToString ();
		if (count > 0) {
			CustomGameObject.FindChild (this.gameObject, "Icon").GetComponent<TweenRotation> ().PlayForward ();
		}
		GameView.UpdateButtonAction (this.gameObject, OnPressButton,COMMON_BUTTON.HOME);
	}

	// ボタン押下
	private void OnPressButton() {
		GameCore.instance.StartCoroutine (
			GameCore.instance.LoadC<MailController> ().List ()
		);
	}
}
