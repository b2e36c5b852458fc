/*
 * Shows a text label from the StEffect prefab, raised 75 units, which fades through its TweenAlpha
 * and destroys its own object when the tween finishes.
 */
using UnityEngine;

public class StEffectAction : CommonAction {
	[SerializeField]
	private UILabel _valueLabel;
	[SerializeField]
	private TweenAlpha _tweenAlpha;

	public static StEffectAction Create(GameObject parent, string text, bool isPlayer)
	{
		GameObject obj = GameView.CreateParts ("Effect/StEffect", parent);
		StEffectAction effect = obj.AddComponentSafe<StEffectAction> ();
		effect.SetUp (text, isPlayer);
		return effect;
	}

	public void SetUp(string text, bool isPlayer)
	{
		// Depth 300 draws the label above the depth-100 effect sprites.
		this._valueLabel.depth = 300;
		this._valueLabel.text = text;

		this._tweenAlpha.AddOnFinished (End);
		this._tweenAlpha.PlayForward ();

		this.gameObject.SetPositionY (75);
	}

	public void End()
	{
		Destroy (this.gameObject);
	}
}
