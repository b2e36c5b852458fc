// Stand-in for Unity's Xcode API: UnityEditor.iOS.Xcode.GUIDToCommentMap (the comments written beside a project file's guids).
namespace UnityEditor.iOS.Xcode
{
	public class GUIDToCommentMap
	{
	}
}
