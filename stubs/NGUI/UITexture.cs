// Stand-in for NGUI: UITexture, a widget showing a whole texture. Nothing is drawn.
public class UITexture : UIBasicSprite
{
}
