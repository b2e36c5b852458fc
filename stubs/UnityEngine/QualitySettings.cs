// Stand-in for the Unity engine: UnityEngine.QualitySettings (plain: nothing is rendered).
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount = 1;

		public static int GetQualityLevel() { return 0; }
	}
}
