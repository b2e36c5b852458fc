/*
 * Shows the battle-lost panel and animates it; callers poll isAnimEnd to learn when it has
 * finished. LoserAnimation plays sound 7 and starts the panel at alpha 0. It then passes SetAlpha
 * to GameCore.AlphaFadeOut with 10, waits 3 seconds, and sets the end flag.
 */
using System.Collections;
using UnityEngine;

public class BattleLoserAction : MonoBehaviour
{
	private bool IsAnimEnd;

	public static BattleLoserAction Create(GameObject parent)
	{
		GameObject gameObject = GameView.CreateUIPanel<BattleLoserAction>("Battle/BattleLoserPanel", parent, -1);
		return gameObject.GetComponent<BattleLoserAction>();
	}

	public static BattleLoserAction CreateAndPlay(GameObject parent)
	{
		BattleLoserAction battleLoserAction = Create(parent);
		// The coroutine runs on this panel's own component. Deactivating or destroying the panel
		// stops it and leaves isAnimEnd false.
		battleLoserAction.StartCoroutine(battleLoserAction.LoserAnimation());
		return battleLoserAction;
	}

	public void SetDepth(int depth)
	{
		base.gameObject.GetComponent<UIPanel>().depth = depth;
	}

	public void SetActive(bool act)
	{
		base.gameObject.SetActive(act);
	}

	public void SetAlpha(float alpha)
	{
		base.gameObject.GetComponent<UIPanel>().alpha = alpha;
	}

	public IEnumerator LoserAnimation()
	{
		IsAnimEnd = false;
		SoundManager.Instance.PlaySE(7);
		SetAlpha(0f);
		SetActive(act: true);
		yield return GameCore.instance.AlphaFadeOut(SetAlpha, 10);
		yield return new WaitForSeconds(3f);
		IsAnimEnd = true;
	}

	public bool isAnimEnd
	{
		get
		{
			return IsAnimEnd;
		}
	}
}
