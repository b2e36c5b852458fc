// Stand-in for NGUI: UIDrawCall, here only its clipping kinds (drawing is the engine's).
public class UIDrawCall
{
	public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
}
