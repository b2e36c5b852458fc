// Stand-in for the Utage story engine: Utage.AdvColumnName (the scenario sheet's column names).
namespace Utage
{
	public enum AdvColumnName
	{
		Command,
		Text,
	}
}
