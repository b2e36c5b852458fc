/*
 * Plays the card tweens for hi-low and owns the Low and Hi buttons. Each play method sets its
 * IsPlay flag, plays every tween in its array and attaches the flag's reset to the last tween's
 * onFinished. If the array is empty, it clears the flag at once, so anything polling the flag does
 * not wait forever. Opening a card also sets that card's face through cardsAction. The Low and Hi
 * buttons start CasinoController coroutines with the screen passed to UpdateUI.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// カードの配りを管理するビューです。
/// </summary>
public class CasinoHiLowServeAction : MonoBehaviour
{
	[SerializeField]
	private GameObject buttonLow;

	[SerializeField]
	private GameObject buttonHi;

	[SerializeField]
	private UIPlayTween[] cardsDeal;

	[SerializeField]
	private UIPlayTween[] cardsOpenLeft;

	[SerializeField]
	private UIPlayTween[] cardsOpenRight;

	[SerializeField]
	private UIPlayTween[] cardsBack;

	[SerializeField]
	private CasinoCardAction[] cardsAction;

	private CasinoHiLowAction hiLowAction;

	/// <summary>
	/// 見た目の状態をアクションから取って設定する
	/// </summary>
	public void UpdateUI(CasinoHiLowAction act)
	{
		// UpdateUI must run before the buttons are pressed, because the handlers pass hiLowAction
		// on. The buttons start hidden.
		hiLowAction = act;
		SetShowButton(false);
		GameView.UpdateButtonAction(buttonLow, ActionLow);
		GameView.UpdateButtonAction(buttonHi, ActionHi);
	}

	/// <summary>
	/// アクティブ設定
	/// </summary>
	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

	public void SetShowButton(bool show)
	{
		if( buttonLow!=null ) {
			buttonLow.SetActive(show);
		}
		if( buttonHi!=null ) {
			buttonHi.SetActive(show);
		}
	}

	public bool IsPlayCardsDeal {
		get;set;
	}

	/// <summary>
	/// カード配る演出再生
	/// </summary>
	public void CardsDealAll()
	{
		IsPlayCardsDeal = true;
		UIPlayTween last = null;
		for(int i=0,max=cardsDeal.Length; i<max; ++i) {
			cardsDeal[i].Play(true);
			last = cardsDeal[i];
		}
		if( last!=null ) {
			// The deal sound plays only when at least one deal tween exists.
			SoundManager.Instance.PlaySE(SE.SE704);
			// Replaces any existing onFinished list, and relies on the last tween in the array
			// finishing last.
			last.onFinished = new List<EventDelegate>(){ new EventDelegate(DealAnimEnd) };
		} else {
			DealAnimEnd();
		}
	}

	/// <summary>
	/// カード配る演出終わり
	/// </summary>
	private void DealAnimEnd()
	{
		IsPlayCardsDeal = false;
	}

	public bool IsPlayCardsOpen {
		get;set;
	}
	public void CardsOpenLeft(int cardId)
	{
		IsPlayCardsOpen = true;
		UIPlayTween last = null;
		for(int i=0,max=cardsOpenLeft.Length; i<max; ++i) {
			cardsOpenLeft[i].Play(true);
			last = cardsOpenLeft[i];
		}
		// Sets the left card's face while its tween plays. The null callback leaves the card's
		// change button unbound.
		cardsAction[0].UpdateOpen(null, 0, cardId);
		
		if (last != null) {
			last.onFinished = new List<EventDelegate> (){ new EventDelegate (OpenAnimEnd) };
		} else {
			OpenAnimEnd ();
		}
	}
	public void CardsOpenRight(int cardId)
	{
		IsPlayCardsOpen = true;
		UIPlayTween last = null;
		for(int i=0,max=cardsOpenRight.Length; i<max; ++i) {
			cardsOpenRight[i].Play(true);
			last = cardsOpenRight[i];
		}
		// Sets the right card's face in slot 1, the same way as the left card.
		cardsAction[1].UpdateOpen(null, 1, cardId);
		if (last != null) {
			last.onFinished = new List<EventDelegate> (){ new EventDelegate (OpenAnimEnd) };
		} else {
			OpenAnimEnd ();
		}
	}

	/// <summary>
	/// Open演出終わり
	/// </summary>
	private void OpenAnimEnd()
	{
		IsPlayCardsOpen = false;
	}

	public bool IsPlayCardsBack {
		get;set;
	}

	/// <summary>
	/// カードを戻す演出再生
	/// </summary>
	public void CardsBackAll()
	{
		IsPlayCardsBack = true;
		UIPlayTween last = null;
		for(int i=0,max=cardsBack.Length; i<max; ++i) {
			// Only cards that are currently visible animate back. cardsBack and cardsAction are
			// indexed together, so cardsAction needs at least as many entries.
			if (cardsAction [i].IsShow ()) {
				cardsBack [i].Play (true);
				last = cardsBack [i];
			}
		}
		if( last!=null ) {
			last.onFinished = new List<EventDelegate>(){ new EventDelegate(BackAnimEnd) };
		} else {
			// If no card was visible, the flag is cleared at once.
			BackAnimEnd();
		}
	}

	/// <summary>
	/// カードを戻す演出終わり
	/// </summary>
	private void BackAnimEnd()
	{
		IsPlayCardsBack = false;
	}

	public void OpenAnimEndProcess(int type)
	{
	}

	private void ActionCard(object param)
	{
	}

	/// <summary>
	/// 押していい状態ならならのLOWを押した処理
	/// </summary>
	private void ActionLow()
	{
		// Starts the LOW guess for the screen given to UpdateUI.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoDoubleupLow(hiLowAction));
	}

	/// <summary>
	/// 押していい状態ならならのHIを押した処理
	/// </summary>
	private void ActionHi()
	{
		// Starts the HI guess for the screen given to UpdateUI.
		GameCore.instance.StartCoroutine(GameCore.instance.LoadC<CasinoController>().CasinoDoubleupHi(hiLowAction));
	}
}
