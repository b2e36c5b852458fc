// Stand-in for NGUI: UIBasicSprite, the sprite kind and fill amount of sprites and textures. Nothing is drawn.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

	float mFill = 1f;

	public Type type = Type.Simple;

	public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}
