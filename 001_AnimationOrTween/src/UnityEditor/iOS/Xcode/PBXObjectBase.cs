/*
 * Base for Xcode project objects: ReadFromSection reads the GUID from the first line, then passes
 * that line and the reader to the subclass parser.
 */
using System.IO;

namespace UnityEditor.iOS.Xcode
{
	abstract class PBXObjectBase
	{
		public string guid;
		protected abstract void ReadFromSectionImpl(string curLine, TextReader srs);
		public abstract void WriteToSection(TextWriter sw, GUIDToCommentMap comments);

		public void ReadFromSection(string curLine, TextReader sr)
		{
			guid = CommentedGUID.ReadString(curLine);
			ReadFromSectionImpl(curLine, sr);
		}
	}

}
