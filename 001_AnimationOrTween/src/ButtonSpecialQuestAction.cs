/*
 * Shows the Guerrilla marker when any event world is both guerrilla and open. A press opens the
 * event world list unless the item or unit limit is exceeded.
 */
using UnityEngine;

public class ButtonSpecialQuestAction : MonoBehaviour {

	void Start() {
		GameView.UpdateButtonAction (this.gameObject, OnPressButton,COMMON_BUTTON.HOME);

		var worlds = MasterWorldModel.GetOpensForEvent ().FindAll (
			x => { return x.isGuerrilla && x.isOpenGuerrilla;
			}
		);
		CustomGameObject.FindChild (gameObject, "Guerrilla").SetActive (worlds.Count > 0);
	}

	private void OnPressButton() {
		// アイテムが過負荷な場合
		if (UserModel.myUser.isOverItem ) {
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<ItemController>().WarningCount());
		} else if( UserModel.myUser.isOverUnit){
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<UnitController>().WarningCount());
		} else {
			// 世界を分けて出現させる場合
			GameValue.selectWorld = (int)SELECT_WORLD.NORMAL;
			GameCore.instance.StartCoroutine (GameCore.instance.LoadC<WorldController> ().EventWorld ());
		}
	}
}
