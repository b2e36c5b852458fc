// Stand-in for the Unity engine: UnityEngine.SocialPlatforms, named by a using of the project; internal, as nothing of it is called.
namespace UnityEngine.SocialPlatforms
{
	struct Range
	{
	}
}
