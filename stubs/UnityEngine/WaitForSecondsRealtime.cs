// Stand-in for the Unity engine: UnityEngine.WaitForSecondsRealtime, a wait of unscaled time.
namespace UnityEngine
{
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float seconds;
		float end = -1f;

		public WaitForSecondsRealtime(float time) { seconds = time; }

		public override bool keepWaiting
		{
			get
			{
				if (end < 0f) end = Time.realtimeSinceStartup + seconds;
				if (Time.realtimeSinceStartup < end) return true;
				end = -1f;
				return false;
			}
		}
	}
}
