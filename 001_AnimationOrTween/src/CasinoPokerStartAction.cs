/*
 * Bet selection panel. The end button returns to the casino top, and each bet button passes the
 * amount stored at the same index of betNums. ActionBet warns and stops if the bet exceeds the
 * chips held, or if the chips held are already at or above the maximum. Otherwise it starts the
 * CasinoPokerStart coroutine with the bet and the poker screen.
 */
using UnityEngine;

public class CasinoPokerStartAction : MonoBehaviour {
	
	// Endボタン.
	[SerializeField]
	private GameObject endButton;
	
	// ベットボタン.
	[SerializeField]
	private GameObject[] betButtons;
	[SerializeField]
	private int[] betNums;
	
	// ポーカーアクション.
	private CasinoPokerAction pokerAction;
	
	// UI更新.
	public void UpdateUI(CasinoPokerAction act) {
		this.pokerAction = act;
		UpdateButtons();
	}
	
	// アクティブ切り替え
	public void SetActive(bool active) {
		this.gameObject.SetActive (active);
	}
	
	// ボタンUI更新.
	private void UpdateButtons() {
		// Endボタン.
		if (this.endButton != null) {
			GameView.UpdateButtonAction(this.endButton, ActionEnd);
		}
		
		// betNums is read at each button index, so it needs at least as many entries as
		// betButtons.
		for (int i = 0, max = this.betButtons.Length; i < max; i++) {
			GameView.UpdateButtonAction(this.betButtons[i], ActionBet, this.betNums[i]);
		}
	}
	
	// Endボタンアクション
	private void ActionEnd(){
		// カジノトップへ.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoTop());
	}
	
	// ベットアクション
	private void ActionBet(object param){
		int bet = (int)param;
		if (bet > UserModel.myUser.casinoChip) {
			WarningAction.Create("確認", "カジノチップが足りません。", 220);
			return;
		}
		// Example: with a maximum of 1000 and 1000 chips held, even the smallest affordable bet is
		// refused with the maximum warning.
		if (UserModel.myUser.casinoChip >= MasterDefineModel.GetMaxCasinoChip()) {
			WarningAction.Create("確認", "カジノチップが最大です。", 220);
			return;
		}
		
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoPokerStart(bet, this.pokerAction));
	}
}
