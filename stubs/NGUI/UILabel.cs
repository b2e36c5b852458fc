// Stand-in for NGUI: UILabel, a widget keeping its text and text settings. Nothing is drawn; Wrap measures
// plainly: every half-width character is fontSize/2 wide, every other one fontSize, each line fontSize high.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

	static readonly Regex Symbol = new Regex(@"^\[(?:[0-9A-Fa-f]{6}(?:[0-9A-Fa-f]{2})?|-)\]");

	string mText = "";

	public int fontSize = 16;
	public int maxLineCount;
	public Color effectColor = Color.black;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Overflow overflowMethod = Overflow.ShrinkContent;
	public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// Breaks the text into lines that fit the label's width; false when it needs more lines than the
	// label's height or maxLineCount allow, and then final holds the lines that fit.
	public bool Wrap(string text, out string final)
	{
		bool freeWidth = overflowMethod == Overflow.ResizeFreely;
		bool freeHeight = freeWidth || overflowMethod == Overflow.ResizeHeight;
		int maxLines = freeHeight ? 0 : Mathf.Max(1, height / Mathf.Max(1, fontSize));
		if (maxLineCount > 0 && (maxLines == 0 || maxLineCount < maxLines)) maxLines = maxLineCount;

		var sb = new StringBuilder();
		int lines = 1;
		float x = 0f;
		text = text ?? "";
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			var m = c == '[' ? Symbol.Match(text.Substring(i)) : null;
			if (m != null && m.Success) {
				sb.Append(m.Value);
				i += m.Length - 1;
				continue;
			}
			if (c == '\r') continue;
			float w = c == '\n' ? 0f : (c < 0x100 || (c >= 0xFF61 && c <= 0xFF9F) ? fontSize * 0.5f : fontSize);
			bool brk = c == '\n' || (!freeWidth && x > 0f && x + w > width);
			if (brk) {
				if (maxLines > 0 && lines >= maxLines) {
					final = sb.ToString();
					return false;
				}
				sb.Append('\n');
				lines++;
				x = 0f;
				if (c == '\n') continue;
			}
			sb.Append(c);
			x += w;
		}
		final = sb.ToString();
		return true;
	}
}
