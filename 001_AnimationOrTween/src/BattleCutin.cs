/*
 * Shows a skill cut-in with the unit's full portrait, the skill name and a tinted attribute
 * sprite, then destroys itself. Create loads a numbered SkillPanel prefab and raises its panels'
 * depth by the static baseDepth. baseDepth grows by 10 with each cut-in so later ones draw above
 * earlier ones, until ClearBaseDepth resets it. The cut-in ends when endTween finishes, or
 * otherwise after waitTime seconds in a coroutine on GameCore.
 */
using System.Collections;
using UnityEngine;

public class BattleCutin : MonoBehaviour
{
	private static int baseDepth;

	public UISprite charaSprite;

	public UILabel nameLabel;

	[SerializeField]
	private UISprite attributeSprite;

	public UITweener endTween;

	private bool isPlayEnd;

	private float waitTime = 2.5f;

	[SerializeField]
	private UIPanel[] panels;

	public static void AddBaseDepth()
	{
		baseDepth += 10;
	}

	public static void ClearBaseDepth()
	{
		baseDepth = 0;
	}

	public static BattleCutin Create(GameObject parent, GameBattleUnit unit, string skillName, Color color, int type = 1)
	{
		if (unit == null || parent == null)
		{
			return null;
		}
		// D2 pads the number to two digits, so type 1 loads "Battle/SkillPanel01".
		string path = "Battle/SkillPanel" + type.ToString("D2");
		GameObject gameObject = GameView.CreateParts(path, parent);
		BattleCutin battleCutin = gameObject.AddComponentSafe<BattleCutin>();
		battleCutin.SetUp(small: false);
		UIPanel[] array = battleCutin.panels;
		foreach (UIPanel obj in array)
		{
			obj.depth += baseDepth;
		}
		AddBaseDepth();
		battleCutin.Play(unit, skillName, color);
		return battleCutin;
	}

	public void Play(GameBattleUnit unit, string skillName, Color color)
	{
		isPlayEnd = false;
		base.gameObject.SetActive(true);
		if (charaSprite != null)
		{
			charaSprite.atlas = unit.uiAtlasFull;
			charaSprite.spriteName = "full_" + unit.unitImageId;
		}
		if (nameLabel != null)
		{
			nameLabel.text = skillName;
		}
		UISprite uISprite = attributeSprite;
		if (uISprite != null)
		{
			Color color2 = uISprite.color;
			// Only the RGB of the given color is applied; the sprite keeps its current alpha.
			color.a = color2.a;
			uISprite.color = color;
		}
		if (endTween != null)
		{
			endTween.AddOnFinished(TweenEnd);
		}
		else
		{
			GameCore.instance.StartCoroutine(Animation());
		}
		SoundManager.Instance.PlaySE(85);
	}

	public void TweenEnd()
	{
		isPlayEnd = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public IEnumerator Animation()
	{
		// Waits one frame first, so the total delay is one frame plus waitTime.
		yield return null;
		yield return new WaitForSeconds(waitTime);
		TweenEnd();
	}

	public bool IsPlayEnd()
	{
		return isPlayEnd;
	}

	public void SetUp(bool small)
	{
		// Small cut-ins last 1 second and others 2.5. Create always passes false.
		if (small)
		{
			waitTime = 1f;
		}
		else
		{
			waitTime = 2.5f;
		}
	}
}
