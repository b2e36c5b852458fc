// Stand-in for the Utage story engine: Utage.StringGridRow (one row of a scenario sheet, read by column name).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Utage
{
	public class StringGridRow
	{
		readonly Dictionary<string, int> columns;
		readonly string[] cells;
		readonly string where;

		internal StringGridRow(Dictionary<string, int> columns, string[] cells, string where)
		{
			this.columns = columns;
			this.cells = cells;
			this.where = where;
		}

		internal string GetCell(string column)
		{
			int index;
			return columns.TryGetValue(column, out index) && index < cells.Length ? cells[index].Trim() : string.Empty;
		}

		// An empty or missing cell is an error in the sheet, as is a cell that does not read as T.
		internal T ParseCell<T>(string column)
		{
			string cell = GetCell(column);
			if (cell.Length == 0) {
				throw new FormatException(where + ": column " + column + " is empty");
			}
			return (T)Convert.ChangeType(cell, typeof(T), CultureInfo.InvariantCulture);
		}

		public override string ToString()
		{
			return where + " [" + string.Join(", ", cells) + "]";
		}
	}
}
