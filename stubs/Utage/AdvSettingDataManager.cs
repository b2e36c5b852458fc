// Stand-in for the Utage story engine: Utage.AdvSettingDataManager (the engine's setting data, handed to the command hook).
namespace Utage
{
	public class AdvSettingDataManager
	{
	}
}
