/*
 * Queues message strings and shows them one at a time on a label. Each message fades the old text
 * out, puts the head of the queue on the label, fades it in, and removes that head only when the
 * fade-in finishes. A timer with a 0.5 limit is wired to CheckNext, which starts the next fade-out
 * only when no animation is running and the queue still holds text.
 */
using System.Collections.Generic;
using UnityEngine;

public class CasinoMessageAction : MonoBehaviour {
	// テキストラベル.
	[SerializeField]
	private UILabel textLabel;
	// 表示アニメ.
	[SerializeField]
	private UITweener labelOutAnim;
	[SerializeField]
	private UITweener labelInAnim;
	
	// アニメ中は次のものが出せるようにチェック.
	private bool playAnim;
	// 送ったら次のメッセージまで出すまでの時間.
	private GameTimer textTimer = new GameTimer();

	// 次のテキスト再生が溜まっているリスト.
	private List<string> nextTextList = new List<string>();
	
	private void Start() {
		this.textTimer.LimitTime = 0.5f;
		this.textTimer.setCallBack(CheckNext);
		if (this.labelOutAnim != null) {
			this.labelOutAnim.SetOnFinished(LabelOutAnimEnd);
		}
		if (this.labelInAnim != null) {
			this.labelInAnim.SetOnFinished(LabelInAnimEnd);
		}
	}
	
	private void Update() {
		this.textTimer.Update();
	}
	
	// テキストセット.
	public void SetTextLabel(string text) {
		// Emptiness is read before adding, so only a message arriving at an idle queue starts the
		// fade-out here; later ones wait for CheckNext.
		bool empty = this.nextTextList.IsEmpty();
		this.nextTextList.Add(text);
		if (empty) {
			PlayOutAnim();
		}
	}
	
	// 空だったらnextTextListチェック開始.
	private void CheckNext() {
		if (this.playAnim) return;
		
		if (this.nextTextList.IsEmpty()) return;
		
		PlayOutAnim();
	}
	
	// フェードOutアニメ開始.
	private void PlayOutAnim() {
		this.playAnim = true;
		// A blank label has nothing to fade out, so it goes straight to swapping in the next text.
		if (textLabel.text.IsNullOrEmpty()) {
			LabelOutAnimEnd();
		} else {
			if (this.labelOutAnim == null) return;
			
			// An inactive tweener is enabled by Play and then rewound, so the following Play runs
			// from its start.
			if (!this.labelOutAnim.isActiveAndEnabled) {
				this.labelOutAnim.Play(true);
				this.labelOutAnim.ResetToBeginning ();
			}
			this.labelOutAnim.Play(true);
		}
	}
	
	// フェードInアニメ開始.
	private void PlayInAnim() {
		if (this.labelInAnim == null) return;
		
		if (!this.labelInAnim.isActiveAndEnabled) {
			this.labelInAnim.Play(true);
			this.labelInAnim.ResetToBeginning ();
		}
		this.labelInAnim.Play(true);
	}
	
	// OutAnim終了時のコールバック.
	private void LabelOutAnimEnd() {
		this.textLabel.text = nextTextList[0];
		PlayInAnim();
	}
	
	// InAnim終了時のコールバック.
	private void LabelInAnimEnd() {
		// The head stays queued until here, so the nextTextList[0] read on fade-out end is the
		// message being shown.
		this.nextTextList.RemoveAt(0);
		this.playAnim = false;
	}
}
