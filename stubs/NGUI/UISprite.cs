// Stand-in for NGUI: UISprite, a widget showing a named sprite of an atlas. Nothing is drawn.
public class UISprite : UIBasicSprite
{
	public UIAtlas atlas;
	public string spriteName;

	// a simple sprite takes the size of its sprite with padding
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		var sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp == null || type == Type.Sliced || type == Type.Tiled) return;
		width = sp.width + sp.paddingLeft + sp.paddingRight;
		height = sp.height + sp.paddingTop + sp.paddingBottom;
	}
}
