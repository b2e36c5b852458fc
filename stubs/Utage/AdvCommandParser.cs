// Stand-in for the Utage story engine: Utage.AdvCommandParser (makes a command from a row: custom commands through the hook first, then its own).
using System;

namespace Utage
{
	public delegate void CreateCustomCommandFromID(string id, StringGridRow row, AdvSettingDataManager dataManager, ref AdvCommand command);

	public static class AdvCommandParser
	{
		public static event CreateCustomCommandFromID OnCreateCustomCommnadFromID;

		internal static void ClearCustomCommands()
		{
			OnCreateCustomCommnadFromID = null;
		}

		// Throws for a row it cannot make a command from.
		internal static AdvCommand CreateCommand(StringGridRow row, AdvSettingDataManager dataManager)
		{
			string id = row.GetCell(AdvColumnName.Command.ToString());
			AdvCommand command = null;
			if (OnCreateCustomCommnadFromID != null) {
				OnCreateCustomCommnadFromID(id, row, dataManager, ref command);
			}
			if (command != null) {
				return command;
			}
			if (id.Length == 0) {
				return new AdvCommandText(row);
			}
			throw new NotSupportedException("unknown command " + id);
		}
	}
}
