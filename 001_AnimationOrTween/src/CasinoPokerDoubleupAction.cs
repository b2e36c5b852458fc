/*
 * Shows the double-up prompt after a hand, with GO and NG buttons that each start a
 * CasinoController coroutine on GameCore. GO calls CasinoPokerToDoubleUp(false), and NG calls
 * CasinoPokerStartWait with the stored poker screen. Each time the panel is shown, its tweens are
 * replayed from the start.
 */
using UnityEngine;

public class CasinoPokerDoubleupAction : MonoBehaviour {
	
	// GO,NGボタン.
	[SerializeField]
	private GameObject buttonDubleup;
	[SerializeField]
	private GameObject buttonNg;
	
	// アニメ.
	[SerializeField]
	private UITweener[] animTween;

	private CasinoPokerAction pokerAction;

	// UI更新.
	public void UpdateUI(CasinoPokerAction act) {
		// Stored before the buttons are wired, because ActionNg passes this reference to the
		// coroutine.
		this.pokerAction = act;
		UpdateButtons();
	}
	
	// アクティブ切り替え
	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
		if (active && animTween != null) {
			foreach(UITweener tw in animTween){
				// A disabled tweener is enabled by Play and rewound first, so the next Play
				// restarts it from the beginning.
				if(!tw.isActiveAndEnabled) {
					tw.Play(true);
					tw.ResetToBeginning ();
				}
				tw.Play(true);
			}
		}
	}
	
	// ボタンUI更新.
	private void UpdateButtons() {
		// GOボタン.
		if (this.buttonDubleup != null) {
			GameView.UpdateButtonAction(this.buttonDubleup, ActionDoubleup);
		}
		
		// NGボタン.
		if (this.buttonNg != null) {
			GameView.UpdateButtonAction(this.buttonNg, ActionNg);
		}
	}
	
	// ボタンアクション
	private void ActionDoubleup(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoPokerToDoubleUp(false));
	}
	
	// ボタンアクション
	private void ActionNg(){
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoPokerStartWait(pokerAction));
	}
}
