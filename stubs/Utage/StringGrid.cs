// Stand-in for the Utage story engine: Utage.StringGrid (a scenario sheet: tab-separated text whose first line names the columns).
using System;
using System.Collections.Generic;

namespace Utage
{
	internal static class StringGrid
	{
		internal static List<StringGridRow> ParseTsv(string text, string name)
		{
			List<StringGridRow> rows = new List<StringGridRow>();
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			Dictionary<string, int> columns = new Dictionary<string, int>();
			string[] header = lines[0].Split('\t');
			for (int i = 0; i < header.Length; i++) {
				columns[header[i].Trim()] = i;
			}
			for (int i = 1; i < lines.Length; i++) {
				if (lines[i].Trim().Length == 0 || lines[i].StartsWith("//", StringComparison.Ordinal)) {
					continue;
				}
				rows.Add(new StringGridRow(columns, lines[i].Split('\t'), name + ":" + (i + 1)));
			}
			return rows;
		}
	}
}
