// Stand-in for the Utage story engine: Utage.AdvMessageWindow (a message window, named by the project's IAdvMessageWindow).
namespace Utage
{
	public class AdvMessageWindow
	{
	}
}
