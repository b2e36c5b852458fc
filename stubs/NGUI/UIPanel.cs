// Stand-in for NGUI: UIPanel, a group of widgets keeping its depth, alpha, render queue and clipping kind.
// Nothing is drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	public enum RenderQueue { Automatic, StartAt, Explicit }

	float mAlpha = 1f;

	public int depth;
	public RenderQueue renderQueue = RenderQueue.Automatic;
	public int startingRenderQueue = 3000;
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	// no clip region is ever set (that is prefab data), so the view is the screen
	public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
}
