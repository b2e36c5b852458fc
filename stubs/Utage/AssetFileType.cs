// Stand-in for the Utage story engine: Utage.AssetFileType (kinds of cached asset files).
namespace Utage
{
	public enum AssetFileType
	{
		Text,
		Bytes,
		Csv,
	}
}
