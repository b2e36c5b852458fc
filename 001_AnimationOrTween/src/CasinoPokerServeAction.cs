/*
 * Plays the deal, open and flip-back tweens for the five card slots, choosing slots by the shared
 * model's ChangeCardList. Each ...All method sets its Is flag, plays the tweens of the flagged
 * slots, attaches the end callback to the last tween it started and clears the flag at once if
 * none played. Opening clears each opened slot's flag, taps on cards toggle flags back on to pick
 * replacements, and OpenAnimEndProcess sets every flag true again for the next round.
 */
using System.Collections.Generic;
using UnityEngine;

public class CasinoPokerServeAction : MonoBehaviour {
	
	// アニメ用.
	[SerializeField]
	private UIPlayTween[] cardsDeal;
	[SerializeField]
	private UIPlayTween[] cardsOpen;
	[SerializeField]
	private UIPlayTween[] cardsOpenEnd;
	[SerializeField]
	private UIPlayTween[] cardsBack;
	
	// OKボタン.
	[SerializeField]
	private GameObject buttonOk;
	
	// カード.
	[SerializeField]
	private CasinoCardAction[] cardsAction;
	private CasinoPokerAction pokerAction;
	
	// POKERモデル.
	private CasinoPokerModel pokerModel {
		get {
			return UserModel.myUser.pokerModel;
		}
	}

	public CasinoPokerServeAction() {	
		IsPlayCardsOpen = false;
		IsPlayCardsDeal = false;
		IsPlayCardsBack = false;
	}
	
	// UI更新.
	public void UpdateUI(CasinoPokerAction act) {
		this.pokerAction = act;
		
		// OKを無効に.
		if (this.buttonOk != null) {
			// OK stays hidden until OpenAnimEndProcess shows it; tapping it runs ActionResult.
			this.buttonOk.SetActive(false);
			// OKボタン登録.
			GameView.UpdateButtonAction(this.buttonOk, ActionResult);
		}
	}
	
	// アクティブ切り替え
	public void SetActive(bool active) {
		this.gameObject.SetActive (active);
	}

	//Deal.
	public bool IsPlayCardsDeal {
		get;
		
		set;
	}
	
	// カード配る演出.
	public void CardsDealAll() {
		IsPlayCardsDeal = true;
		
		UIPlayTween tween = null;
		// The tween, card and flag arrays are indexed in parallel by slot, with the loop bound
		// taken from the tween array.
		for (int i = 0, max = this.cardsDeal.Length; i < max; i++) {
			if (this.pokerModel.ChangeCardList[i]) {
				// Clearing onFinished drops a callback added in an earlier round, so only this
				// round's last tween reports the end.
				this.cardsDeal [i].onFinished.Clear ();
				this.cardsDeal [i].Play (true);
				tween = this.cardsDeal[i];
			}
		}
		
		if (tween != null) {
			// The deal sound plays once per deal, not once per card.
			SoundManager.Instance.PlaySE(15);
			tween.onFinished.Add(new EventDelegate(this.DealAnimEnd));
		} else {
			// With no flagged slot the flag clears at once, so a poller doesn't wait for a tween
			// that never started.
			DealAnimEnd();
		}
	}
	
	//Open.
	public bool IsPlayCardsOpen {
		get;
		
		set;
	}
	
	// カードめくる演出.
	public void CardsOpenAll(List<int> cardList) {
		IsPlayCardsOpen = true;
		
		UIPlayTween tween = null;
		for (int i = 0, max = this.cardsOpen.Length; i < max; i++) {
			if (this.pokerModel.ChangeCardList[i]) {
				// Example: all five dealt and opened leaves every flag false; tapping slots 1 and
				// 3 sets those two true, so the flip-back and the next deal touch only them.
				this.pokerModel.ChangeCardList[i] = false;
				this.cardsOpen [i].onFinished.Clear ();
				this.cardsOpen [i].Play (true);
				this.cardsOpenEnd[i].Play(true);
				// The card gets ActionCard and its slot index, so a tap on it comes back here with
				// that index.
				this.cardsAction[i].UpdateOpen(ActionCard, i, cardList[i]);
				tween = this.cardsOpen[i];
			}
		}
		
		if (tween != null) {
			tween.onFinished.Add(new EventDelegate(OpenAnimEnd));
		} else {
			OpenAnimEnd();
		}
	}
	
	//Back.
	public bool IsPlayCardsBack {
		get;
		
		set;
	}
	
	// カードを裏に戻す演出.
	public void CardsBackAll() {
		IsPlayCardsBack = true;
		
		UIPlayTween tween = null;
		for (int i = 0, max = this.cardsBack.Length; i < max; i++) {
			// A slot is flipped back only if it is flagged and its card is currently shown.
			if (this.pokerModel.ChangeCardList[i] && cardsAction[i].IsShow()) {
				this.cardsBack[i].onFinished.Clear();
				this.cardsBack[i].Play(true);
				tween = this.cardsBack[i];
			}
		}
		
		if (tween != null) {
			tween.onFinished.Add(new EventDelegate(BackAnimEnd));
		} else {
			BackAnimEnd();
		}
	}
	
	// Dealアニメ終了.
	private void DealAnimEnd() {
		IsPlayCardsDeal = false;
	}
	
	// アニメ終了.
	private void OpenAnimEnd() {
		IsPlayCardsOpen = false;
	}
	
	// Backアニメ終了.
	private void BackAnimEnd() {
		IsPlayCardsBack = false;
	}

	// Open終了後の特殊処理.
	public void OpenAnimEndProcess(int type) {
		// Types 0, 2 and 3 show OK and enable card taps; any other type leaves OK hidden and
		// disables the card colliders.
		switch(type) {
			case 0:
			case 2:
			case 3:
				// OK有効.
				if (this.buttonOk != null) {
					this.buttonOk.SetActive(true);
				}
				break;
		}
		
		// カード変更リスト再セット
		for (int i = 0, max = pokerModel.ChangeCardList.Length; i < max; i++) {
			// Every flag is set true again so the following deal covers all five slots.
			pokerModel.ChangeCardList[i] = true;
		}
		
		// カードホールドの機能切り替え
		bool enable = false;
		switch(type) {
			case 0:
			case 2:
			case 3:
				enable = true;
				break;
		}
		foreach (CasinoCardAction action in this.cardsAction) {
			action.SetEnableCollider(enable);
		}
	}
	
	// ホールの物を戻す.
	public void CardHoldToNormal() {
		foreach (CasinoCardAction action in this.cardsAction) {
			action.HoldToNormal();
		}
	}
	
	// カードアクション.
	private void ActionCard(object param) {
		// The parameter is the slot index; its flag is toggled and the card is told the new state.
		int cardNum = (int)param;
		pokerModel.ChangeCardList[cardNum] = !pokerModel.ChangeCardList[cardNum];
		this.cardsAction[cardNum].ActionCard(pokerModel.ChangeCardList[cardNum]);
	}
	
	// OKボタン.
	private void ActionOk() {
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoPokerCardChange(this.pokerAction));
		
		// OKを無効に.
		if (this.buttonOk != null) {
			this.buttonOk.SetActive(false);
		}
	}
	
	// カードOpen終了後のOKタップ.
	private void ActionResult() {
		// OK is hidden right after the coroutine starts, so the next press has to wait until
		// OpenAnimEndProcess shows it again.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoPokerResult(this.pokerAction));
		
		// OKを無効に.
		if (this.buttonOk != null) {
			this.buttonOk.SetActive(false);
		}
	}
}
