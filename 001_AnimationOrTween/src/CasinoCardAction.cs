/*
 * Draws one playing card and runs its hold tween. SetCardId stores the raw id and redraws the
 * number label and both suit sprites only when the id changes. All display values come from
 * CardId, which is the stored id minus one. UpdateOpen prepares a card for a round: it hides both
 * light effects, binds the change button, sets the id, replays the hold tween if the card looks
 * held and enables the button collider. The hold tween switches between two tween groups built
 * from the group set in the inspector.
 */
using UnityEngine;

public class CasinoCardAction : MonoBehaviour
{
	[SerializeField]
	private UILabel numLabel;

	[SerializeField]
	private UISprite illustBigSprite;

	[SerializeField]
	private UISprite illustSmallSprite;

	[SerializeField]
	private GameObject changeButton;

	[SerializeField]
	private UISprite holdShadowSprite;

	[SerializeField]
	private UIPlayTween anim;

	[SerializeField]
	private GameObject EffectLight1;

	[SerializeField]
	private GameObject EffectLight2;

	public int index;

	/// <summary>
	/// The stored id is one-based: 1 is the first card, and -1 means no card has been set yet.
	/// </summary>
	[SerializeField]
	private int cardId = -1;
	public int CardId
	{
		get
		{
			// For a stored id of 1, CardId is 0, which CardsType reads as number 1 (shown as "A")
			// of suit 0 (Spade).
			return cardId - 1;
		}
	}

	private int baseTweenGroupId;

	private void Start()
	{
		if (anim != null)
		{
			// Keeps the inspector's group as the base and makes base + 1 the default group. The
			// component is disabled so the tween does not start by itself.
			baseTweenGroupId = anim.tweenGroup;
			anim.tweenGroup = baseTweenGroupId + 1;
			// 起動時に再生してます
			anim.enabled = false;
		}
	}

	public void UpdateOpen(GameCore.CallbackAndParam callback, int index, int id)
	{
		if (EffectLight1 != null)
		{
			EffectLight1.SetActive(false);
		}
		if (EffectLight2 != null)
		{
			EffectLight2.SetActive(false);
		}
		if (changeButton != null && callback != null)
		{
			GameView.UpdateButtonAction(changeButton
				, callback
				, index
				, 1
			);
		}
		SetCardId(id);
		// A card that still looks held replays the base + 1 group.
		if (IsHold())
		{
			PlayHoldAnimation(true);
		}
		SetEnableCollider(true);
	}

	/// <summary>
	/// キープボタン押下中かどうか
	/// </summary>
	public bool IsHold()
	{
		// "Held" is read from the shadow sprite's alpha, which is above 0.1 while shown, not from
		// a separate flag.
		if (holdShadowSprite != null && holdShadowSprite.alpha > 0.1f) {
			return true;
		}
		return false;
	}

	private void SetCardId(int id)
	{
		// Setting the same id again skips all redrawing.
		if (cardId != id)
		{
			cardId = id;
			if (numLabel != null)
			{
				numLabel.text = CardNumName;
			}
			if (illustBigSprite != null)
			{
				// The large sprite is resized to its image after the name changes.
				illustBigSprite.spriteName = CardTypeTextureName;
				// 画像サイズに合わせる
				illustBigSprite.MakePixelPerfect();
			}
			if (illustSmallSprite != null)
			{
				illustSmallSprite.spriteName = CardTypeSmallTextureName;
			}
		}
	}

	/// <summary>
	/// カードを表面にしたときのビジュアル動作
	/// </summary>
	public void ActionCard(bool change)
	{
		PlayHoldAnimation(change);
	}

	/// <summary>
	/// ホールド演出開始
	/// </summary>
	public void PlayHoldAnimation(bool change)
	{
		if (anim != null)
		{
			// true plays the base + 1 group, and false plays the inspector's base group.
			anim.tweenGroup=change ? (baseTweenGroupId+1) : baseTweenGroupId;
			anim.Play(true);
		}
	}

	/// <summary>
	/// ホールドの状態から、「NEXT」を選んだ際に戻す処理
	/// </summary>
	public void HoldToNormal()
	{
		if (IsHold()) {
			PlayHoldAnimation(true);
		}
		// Turning off the change button's collider stops further taps on this card.
		SetEnableCollider(false);
	}

	/// <summary>
	/// 自身が表示されているかどうか
	/// </summary>
	public bool IsShow(){
		var widget = this.gameObject.GetComponent<UIWidget>();
		// The card counts as shown only if it has a UIWidget and NGUI reports it visible.
		return widget != null && widget.isVisible;
	}

	/// <summary>
	/// BoxColliderのEnable/Disable
	/// </summary>
	public void SetEnableCollider(bool enable)
	{
		if( changeButton!=null ) {
			var collider = changeButton.GetComponent<BoxCollider>();
			if( collider!=null ) {
				collider.enabled = enable;
			}
		}
	}

	private int CardNum {
		get{
			return CardsType.CardNum(CardId);
		}
	}

	private int CardType {
		get{
			return CardsType.CardNumType(CardId);
		}
	}

	/// <summary>
	/// 見えているカード番号
	/// </summary>
	private string CardNumName {
		get{
			int num = CardNum;
			// Jokers show no number text.
			if(CardsType.CardNumTypeJoker(CardId)) {
				return string.Empty;
			} else if(num==1) {
				return "A";
			} else if(num==11) {
				return "J";
			} else if(num==12) {
				return "Q";
			} else if(num==13) {
				return "K";
			} else {
				// Numbers 2 to 10 are shown as digits.
				return num.ToString();
			}
		}
	}

	/// <summary>
	/// カードが指しているマーク
	/// </summary>
	private string CardTypeTextureName {
		get{
			int num = CardNum;
			int t = CardType;
			// The joker image is chosen by type before the number switch, because a joker id also
			// yields a number.
			if (t==CardsType.Joker) {
				return "poker_card_no14";
			}
			switch(num) {
				case 1:return "poker_card_no01";
				case 2:return "poker_card_no02";
				case 3:return "poker_card_no03";
				case 4:return "poker_card_no04";
				case 5:return "poker_card_no05";
				case 6:return "poker_card_no06";
				case 7:return "poker_card_no07";
				case 8:return "poker_card_no08";
				case 9:return "poker_card_no09";
				case 10:return "poker_card_no10";
				case 11:return "poker_card_no11";
				case 12:return "poker_card_no12";
				case 13:return "poker_card_no13";
				default:return string.Empty;
			}
		}
	}
	
	private string CardTypeSmallTextureName {
		get{
			int index = CardType;
			// The joker type (4) falls to the default, so a joker gets no small suit sprite.
			switch(index) {
			case CardsType.Spade:return "poker_card_smallspade";
			case CardsType.Heart:return "poker_card_smallheart";
			case CardsType.Clover:return "poker_card_smallclover";
			case CardsType.Dia:return "poker_card_smalldia";
			default:return string.Empty;
			}
		}
	}
}
