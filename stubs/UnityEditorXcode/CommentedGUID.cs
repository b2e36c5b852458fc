// Stand-in for Unity's Xcode API: UnityEditor.iOS.Xcode.CommentedGUID (reads the guid of a project file entry line).
namespace UnityEditor.iOS.Xcode
{
	public static class CommentedGUID
	{
		// "\t\tABC123 /* main.m */ = {..." gives "ABC123": the text before '=', without comments, spaces and quotes.
		public static string ReadString(string line)
		{
			string s = line;
			int open;
			while ((open = s.IndexOf("/*")) >= 0) {
				int close = s.IndexOf("*/", open + 2);
				s = s.Remove(open, close < 0 ? s.Length - open : close + 2 - open);
			}
			int eq = s.IndexOf('=');
			return (eq >= 0 ? s.Substring(0, eq) : s).Trim().Trim('"');
		}
	}
}
