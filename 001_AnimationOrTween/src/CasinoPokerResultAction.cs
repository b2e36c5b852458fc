/*
 * Shows the win or lose result panel, loaded from one of two prefabs. It sets the sprite for the
 * current role and raises AnimEnd once its end effect is over so that a caller can poll it. A
 * Once-style end tween reports completion through its finish callback, while a repeating tween is
 * timed by a GameTimer instead. With no end tween, AnimEnd is true as soon as the panel is built.
 */
using UnityEngine;

public class CasinoPokerResultAction : CommonUIAction {
	// 勝利かどうか.
	protected bool isWin;
	// ポーカー.
	protected CasinoPokerAction pokerAct;
	// スプライトテキスト.
	[SerializeField]
	protected UISprite textSprite;
	
	// 終了エフェクト.
	[SerializeField]
	protected UITweener endTween;
	// 終了タイマー.
	protected GameTimer endTimer;
	
	public CasinoPokerResultAction() {
		// AnimEnd starts false, so pollers wait until one of the end paths in UpdateUI sets it.
		AnimEnd = false;
	}
	
	// 勝利作成.
	public static CasinoPokerResultAction CreateWin(GameObject parent, CasinoPokerAction poker) {
		GameObject obj = GameView.CreateUIPanel<CasinoPokerResultAction>("Casino/CasinoResultPokerWin", parent);
		CasinoPokerResultAction action = obj.GetComponent<CasinoPokerResultAction>();
		// CreateLose never sets isWin, so it keeps its default false there.
		action.isWin = true;
		action.pokerAct = poker;
		action.UpdateUI();
		return action;
	}
	
	// 敗北作成.
	public static CasinoPokerResultAction CreateLose(GameObject parent, CasinoPokerAction poker) {
		GameObject obj = GameView.CreateUIPanel<CasinoPokerResultAction>("Casino/CasinoResultPokerLose", parent);
		CasinoPokerResultAction action = obj.GetComponent<CasinoPokerResultAction>();
		action.pokerAct = poker;
		action.UpdateUI();
		return action;
	}
	
	// エフェクト終了判定用.
	public bool AnimEnd { get; set; }
	
	// Update.
	private void Update() {
		// タイマーが設定されているなら update
		if (this.endTimer != null) {
			// endTimer is created only on the repeating-tween path, so other panels skip this.
			this.endTimer.Update();
		}
	}
	
	protected void UpdateUI() {
		SetSprite();
		
		if (this.endTween != null) {
			if (this.endTween.style == UITweener.Style.Once) {
				this.endTween.AddOnFinished(this.AnimEndProcess);
			} else {
				// 繰り返しアニメの場合はイベントが呼べないので、タイマーの方で処理.
				float time = this.endTween.duration + this.endTween.delay;
				this.endTimer = new GameTimer();
				this.endTimer.LimitTime = time;
				this.endTimer.setCallBack(this.AnimEndProcess);
			}
		} else {
			AnimEndProcess();
		}
	}
	
	// スプライト更新.
	protected virtual void SetSprite() {
		if (this.textSprite != null) {
			int roleNum = UserModel.myUser.pokerModel.roleNum;
			this.textSprite.spriteName = this.PokerRoleSpriteName(roleNum);
		}
	}
	
	// 演出終了処理.
	protected void AnimEndProcess() {
		AnimEnd = true;
	}
	
	// 役名からスプライト名.
	private string PokerRoleSpriteName(int role) {
		// A roleNum outside these cases gives an empty sprite name.
		switch(role) {
			case (int)PokerRole.RoyalStraightFlush:
				return "poker_hand_10rostfl";
			case (int)PokerRole.FiveCard:
				return "poker_hand_09five";
			case (int)PokerRole.StraightFlush:
				return "poker_hand_08stfl";
			case (int)PokerRole.Four:
				return "poker_hand_07four";
			case (int)PokerRole.FullHouse:
				return "poker_hand_06full";
			case (int)PokerRole.Flush:
				return "poker_hand_05fl";
			case (int)PokerRole.Straight:
				return "poker_hand_04st";
			case (int)PokerRole.Three:
				return "poker_hand_03three";
			case (int)PokerRole.Two:
				return "poker_hand_02two";
			case (int)PokerRole.One:
				return "poker_hand_01one";
			case (int)PokerRole.NotRole:
				return "poker_hand_00no";
			default:
				return string.Empty;
		}
	}
}
