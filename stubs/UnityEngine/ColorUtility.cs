// Stand-in for the Unity engine: UnityEngine.ColorUtility, HTML colour strings.
using System.Globalization;

namespace UnityEngine
{
	public static class ColorUtility
	{
		static byte B(float v) { return (byte)Mathf.Clamp(Mathf.RoundToInt(v * 255f), 0, 255); }

		public static string ToHtmlStringRGB(Color c) { return string.Format("{0:X2}{1:X2}{2:X2}", B(c.r), B(c.g), B(c.b)); }
		public static string ToHtmlStringRGBA(Color c) { return ToHtmlStringRGB(c) + B(c.a).ToString("X2"); }

		public static bool TryParseHtmlString(string s, out Color color)
		{
			color = Color.white;
			if (string.IsNullOrEmpty(s) || s[0] != '#') return false;
			string h = s.Substring(1);
			// Only "#RRGGBB" and "#RRGGBBAA" parse here, while Unity also accepts the "#RGB" and
			// "#RGBA" short forms and colour names such as "red".
			if (h.Length != 6 && h.Length != 8) return false;
			uint v;
			if (!uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return false;
			if (h.Length == 6) v = (v << 8) | 0xFF;
			color = new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}
}
