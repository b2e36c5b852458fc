/*
 * Shows a battle victory overlay from one of two prefabs: "Battle/BattleWinnerPanel" via Create or
 * "Battle/BattleClearPanel" via CreateDungeon. Each AndPlay variant starts its coroutine on the
 * new component. Callers poll isAnimEnd, and the object is left in place afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
						
/// <summary>
/// 戦闘勝利演出の表示
/// </summary>
public class BattleWinnerAction : MonoBehaviour
{
	private bool IsAnimEnd = false;

    public static BattleWinnerAction CreateDungeon(GameObject parent)
    {
        GameObject animationPanel = GameView.CreateUIPanel<BattleWinnerAction>("Battle/BattleClearPanel", parent);

        BattleWinnerAction animation = animationPanel.GetComponent<BattleWinnerAction>();

        return animation;
    }

    public static BattleWinnerAction Create(GameObject parent)
    {
        GameObject animationPanel = GameView.CreateUIPanel<BattleWinnerAction>("Battle/BattleWinnerPanel", parent);

        BattleWinnerAction animation = animationPanel.GetComponent<BattleWinnerAction>();

        return animation;
    }

	/// <summary>
	/// アニメーションを表示するだけで遷移はしない
	/// </summary>
	/// <param name="parent"></param>
	/// <returns></returns>
    public static BattleWinnerAction CreateAndPlay(GameObject parent)
    {
        BattleWinnerAction animation = Create(parent);

        animation.StartCoroutine(animation.WinnerAnimation());

        return animation;
    }
    
	/// <summary>
	/// 戦闘画面用アニメーションを表示するだけで遷移はしない
	/// </summary>
	/// <param name="parent"></param>
	/// <returns></returns>
	public static BattleWinnerAction CreateDungeonAndPlay(GameObject parent)
    {
        BattleWinnerAction animation = CreateDungeon(parent);

        // The dungeon panel uses WinnerAnimation2, which has no fade step.
        animation.StartCoroutine(animation.WinnerAnimation2());

        return animation;
    }

	
	public void SetDepth(int depth)
	{
		this.gameObject.GetComponent<UIPanel> ().depth = depth;
	}
	
	public void SetActive(bool act)
	{
		this.gameObject.SetActive (act);
	}

 	public void SetAlpha(float alpha)
	{
		this.gameObject.GetComponent<UIPanel> ().alpha = alpha;
	}

	/// <summary>
	/// 勝利アニメーションコルーチン
	/// </summary>
	/// <returns></returns>
	public IEnumerator WinnerAnimation()
	{
		IsAnimEnd = false;


		// SE
		SoundManager.Instance.PlaySE(8);

		// Alpha starts at 0 before activation so the panel does not flash fully visible.
		// AlphaFadeOut then drives the panel through the SetAlpha callback.
		SetAlpha (0f);
		SetActive (true);
		
		// フェード
		yield return GameCore.instance.AlphaFadeOut (SetAlpha, 10);

		// Holds for 3 s of scaled time after the fade before signalling the end.
		yield return new WaitForSeconds(3.0f);

		IsAnimEnd = true;
	}

	/// <summary>
	/// 戦闘画面用勝利アニメーションコルーチン
	/// </summary>
	/// <returns></returns>
	public IEnumerator WinnerAnimation2()
	{
		IsAnimEnd = false;

		// SE
		SoundManager.Instance.PlaySE(8);
		
		// Shows the panel at whatever alpha it already has, then waits 3 s.
		SetActive (true);
		
		yield return new WaitForSeconds(3.0f);

		IsAnimEnd = true;
	}

	public bool isAnimEnd { get { return IsAnimEnd; } }
}
