/// <summary>
/// SE種別
/// </summary>
public class GameAudioController
{
	public static class eAudioClipType
	{
		public const int SystemButton = 1;
	}
}
