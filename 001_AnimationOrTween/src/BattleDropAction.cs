/*
 * Spawns and animates the item, unit, gold and SP drop icons. Each icon flies from a source object
 * toward a target object, then plays a sound, destroys itself and invokes a callback. Each DropFor
 * coroutine does four things: it creates the prefab under BattleAction.Instance.DropPanel, sets
 * type 1 to 4, places the icon at the source with offsets that keep simultaneous drops apart, and
 * starts Play. Play starts the group 0 and 1 position tweens and the rotations, and aims the group
 * 2 tweens at the target. PlayLate, usually reached through StartPlayLate after 0.1 seconds,
 * starts the group 2 and alpha tweens.
 */
using System.Collections;
using UnityEngine;

public class BattleDropAction : CommonAction
{
	private GameObject GetObject;

	/// <summary>
	/// Selects the sound in EndPoint: 1 is item, 2 unit, 3 gold and 4 SP, as set by the DropFor
	/// methods.
	/// </summary>
	public int type = 1;

	private System.Action callbackEnd;

	public static GameObject Create(GameObject parent)
	{
		return GameView.CreateParts("Battle/ItemDrop", parent);
	}

	public static GameObject CreateForUnit(GameObject parent)
	{
		return GameView.CreateParts("Battle/UnitDrop", parent);
	}

	public static GameObject CreateForGold(GameObject parent)
	{
		return GameView.CreateParts("Battle/GoldDrop", parent);
	}

	public static GameObject CreateForSp(GameObject parent)
	{
		return GameView.CreateParts("Battle/SpDrop", parent);
	}

	public static IEnumerator DropForItem(GameObject gameObject, bool isUnit, bool isGold, GameObject getUnit, System.Action callback)
	{
		GameObject drop = Create(BattleAction.Instance.DropPanel);
		BattleDropAction act = drop.GetComponent<BattleDropAction>();
		act.type = 1;
		// Offsets apply in local x. If an item and gold drop together, the item sits at +48 and
		// the gold at -24, so they are 72 apart.
		drop.transform.localPosition = gameObject.transform.localPosition;
		if (isUnit)
		{
			drop.AddPosition(24f, 0f, 0f);
		}
		if (isGold)
		{
			drop.AddPosition(48f, 0f, 0f);
		}
		act.Set(getUnit);
		act.callbackEnd = callback;
		act.Play();
		// The coroutine returns one frame after the animation starts. The end of the drop is
		// reported through callbackEnd, not by this coroutine.
		yield return null;
	}

	public static IEnumerator DropForUnit(GameObject gameObject, bool isItem, bool isGold, GameObject getUnit, System.Action callback)
	{
		GameObject drop = CreateForUnit(BattleAction.Instance.DropPanel);
		BattleDropAction act = drop.GetComponent<BattleDropAction>();
		act.type = 2;
		drop.transform.localPosition = gameObject.transform.localPosition;
		if (isItem)
		{
			drop.AddPosition(-24f, 0f, 0f);
		}
		if (isGold)
		{
			drop.AddPosition(-48f, 0f, 0f);
		}
		act.Set(getUnit);
		act.callbackEnd = callback;
		act.Play();
		yield return null;
	}

	public static IEnumerator DropForGold(GameObject gameObject, bool isItem, bool isUnit, GameObject getUnit, System.Action callback)
	{
		GameObject drop = CreateForGold(BattleAction.Instance.DropPanel);
		BattleDropAction act = drop.GetComponent<BattleDropAction>();
		act.type = 3;
		drop.transform.localPosition = gameObject.transform.localPosition;
		if (isItem)
		{
			drop.AddPosition(-24f, 0f, 0f);
		}
		if (isUnit)
		{
			drop.AddPosition(24f, 0f, 0f);
		}
		act.Set(getUnit);
		act.callbackEnd = callback;
		act.Play();
		yield return null;
	}

	public static IEnumerator DropForSp(GameObject gameObject, GameObject getUnit, System.Action callback)
	{
		GameObject drop = CreateForSp(BattleAction.Instance.DropPanel);
		BattleDropAction act = drop.GetComponent<BattleDropAction>();
		act.type = 4;
		// The source's world position is converted into the drop's own local space before the
		// fixed +48 shift.
		drop.transform.localPosition = drop.transform.InverseTransformPoint(gameObject.transform.position);
		drop.AddPosition(48f, 0f, 0f);
		act.Set(getUnit);
		act.callbackEnd = callback;
		act.Play();
		yield return null;
	}

	public void Set(GameObject GetObject)
	{
		this.GetObject = GetObject;
	}

	public void Play()
	{
		// Resets the icon's alpha to 1 before the tweens run, so earlier alpha tweens do not leave
		// it hidden.
		base.gameObject.FindChild("Icon").GetComponent<UISprite>().alpha = 1f;
		TweenPosition[] positionTweens = base.gameObject.FindChild("Icon").GetComponentsInChildren<TweenPosition>();
		TweenRotation[] rotationTweens = base.gameObject.FindChild("Icon").GetComponentsInChildren<TweenRotation>();
		foreach (TweenPosition tweenPosition in positionTweens)
		{
			if (tweenPosition.tweenGroup == 2)
			{
				if (GetObject != null)
				{
					// Group 2 is only aimed here, not started. Its end point becomes the target's
					// world position in this drop's local space, with no delay. If GetObject is
					// null, the prefab's end point is kept.
					tweenPosition.to = base.gameObject.transform.InverseTransformPoint(GetObject.transform.position);
					tweenPosition.delay = 0f;
				}
			}
			else if (tweenPosition.tweenGroup == 1 || tweenPosition.tweenGroup == 0)
			{
				tweenPosition.PlayForward();
			}
		}
		foreach (TweenRotation tweenRotation in rotationTweens)
		{
			tweenRotation.PlayForward();
		}
	}

	public void PlayLate()
	{
		TweenPosition[] positionTweens = base.gameObject.FindChild("Icon").GetComponentsInChildren<TweenPosition>();
		TweenAlpha[] alphaTweens = base.gameObject.FindChild("Icon").GetComponentsInChildren<TweenAlpha>();
		foreach (TweenPosition tweenPosition in positionTweens)
		{
			if (tweenPosition.tweenGroup == 2)
			{
				tweenPosition.PlayForward();
			}
			else if (tweenPosition.tweenGroup == 1 || tweenPosition.tweenGroup == 0)
			{
				tweenPosition.PlayForward();
			}
		}
		foreach (TweenAlpha tweenAlpha in alphaTweens)
		{
			tweenAlpha.PlayForward();
		}
	}

	public void StartPlayLate()
	{
		GameCore.instance.StartCoroutine(StartItemEndProcess());
	}

	private IEnumerator StartItemEndProcess()
	{
		yield return new WaitForSeconds(0.1f);
		PlayLate();
	}

	public void EndPoint()
	{
		// Item, unit and SP drops play sound 9; gold plays sound 11.
		if (type == 1 || type == 2 || type == 4)
		{
			GameCore.instance.PlaySE(9);
		}
		else
		{
			GameCore.instance.PlaySE(11);
		}
		// Unity's Destroy takes effect at the end of the frame, so the callback below still runs.
		UnityEngine.Object.Destroy(base.gameObject);
		if (callbackEnd != null)
		{
			callbackEnd();
		}
	}
}
