// Stand-in for NGUI: NGUIText, here only its text alignment kinds.
public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center, Right, Justified }
}
