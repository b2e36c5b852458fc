/*
 * Plays the pre-battle warning overlay loaded from "Battle/BattleWarningPanel". CreateAndPlay runs
 * WarningAnimation as a coroutine on the new component. The animation fades in, plays a sound
 * three times, and fades out. It then sets isAnimEnd for callers that poll it, and the object
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 戦闘警告演出の表示
/// </summary>
public class BattleWarningAction : MonoBehaviour
{
	private bool IsAnimEnd = false;

    public static BattleWarningAction Create(GameObject parent)
    {
        GameObject animationPanel = GameView.CreateUIPanel<BattleWarningAction>("Battle/BattleWarningPanel", parent);

        BattleWarningAction animation = animationPanel.GetComponent<BattleWarningAction>();

        return animation;
    }

	/// <summary>
	/// アニメーションを表示するだけで遷移はしない
	/// </summary>
	/// <param name="parent"></param>
	/// <returns></returns>
    public static BattleWarningAction CreateAndPlay(GameObject parent)
    {
        BattleWarningAction animation = Create(parent);

        animation.StartCoroutine(animation.WarningAnimation());

        return animation;
    }

	private GameObject mainPanelObject { get { return this.gameObject.FindChild("MainPanel"); } }

	private GameObject scoreLabelObject { get { return mainPanelObject.FindChild("ScoreLabel"); } }

	public void SetDepth(int depth)
	{
		this.gameObject.GetComponent<UIPanel> ().depth = depth;
        // The main panel is kept one depth above the root panel so it draws on top.
        mainPanelObject.GetComponent<UIPanel>().depth = depth + 1;
	}

	public void SetAlpha(float alpha)
	{
		this.gameObject.GetComponent<UIPanel> ().alpha = alpha;
	}

	/// <summary>
	/// 警告アニメーションコルーチン
	/// </summary>
	/// <returns></returns>
	public IEnumerator WarningAnimation()
	{
		IsAnimEnd = false;

		SetScoreLabel(BaseGameBattle.isChallengeBattle);

		SetAlpha(0);
		this.gameObject.SetActive(true);

		float duration = GameManager.Instance.battleStartPhaseStartFadeTime;
		TweenAlpha tw = TweenAlpha.Begin(this.gameObject, duration, 1f);
		tw.PlayForward();
		// With ignoreTimeScale set to false, the fade follows Time.timeScale. The loop waits until
		// the tweener disables itself on finishing.
		tw.ignoreTimeScale = false;
		while (tw.isActiveAndEnabled)
		{
			yield return null;
		}

		// SE
		GameCore.instance.PlaySE(80);
		// The three sound cues are spaced 0.5 s, 0.5 s, then 1.0 s, so the panel holds fully
		// visible for 2 s.
		yield return new WaitForSeconds(0.5f);

		GameCore.instance.PlaySE(80);
		yield return new WaitForSeconds(0.5f);

		GameCore.instance.PlaySE(80);
		yield return new WaitForSeconds(1.0f);

		duration = GameManager.Instance.battleStartPhaseEndFadeTime;
		tw = TweenAlpha.Begin(this.gameObject, duration, 0);
		tw.PlayForward();
		tw.ignoreTimeScale = false;
		while (tw.isActiveAndEnabled)
		{
			yield return null;
		}

		// The flag is raised before destruction, and the two frame yields give pollers a chance to
		// read it.
		IsAnimEnd = true;

		yield return null;
		yield return null;

		// Destroy is deferred to the end of the frame, so the SetActive call after it still runs
		// on a live object.
		Destroy (this.gameObject);
		this.gameObject.SetActive(false);
	}
	
	public void SetScoreLabel(bool isChallengeBattle)
	{
		if (isChallengeBattle == true) {
			string str = string.Empty;
			
			// For a challenge battle the text has two lines built from GameChallenge's temporary
			// bonuses; otherwise the label is cleared.
			str += "勝利ボーナス+" + GameChallenge.tempBattleWinBonus + "\n";
			str += "マルチキル+" + GameChallenge.tempMultiKillBonus + "\n";
			
			SetScoreLabel(str);
		} else {
			SetScoreLabel(string.Empty);
		}
	}
	
	private void SetScoreLabel(string str) {
		scoreLabelObject.GetComponent<UILabel> ().text = str;
	}

	public bool isAnimEnd { get { return IsAnimEnd; } }
}
