// Stand-in for the Utage story engine: Utage.AdvEngine; plain: a scenario is the command rows under a label of a sheet, run one a frame through the command parser until the next label, then it ends.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utage
{
	public class AdvEngine : MonoBehaviour
	{
		readonly Dictionary<string, List<StringGridRow>> scenarios = new Dictionary<string, List<StringGridRow>>();
		readonly AdvSettingDataManager dataManager = new AdvSettingDataManager();
		readonly Queue<StringGridRow> running = new Queue<StringGridRow>();
		AdvParamManager param;
		AdvPage page;

		public AdvParamManager Param { get { return param ?? (param = new AdvParamManager()); } }
		public AdvPage Page { get { return page ?? (page = new AdvPage(this)); } }
		public bool IsStarted { get; private set; }
		public bool IsEndScenario { get; private set; }
		internal bool IsPlaying { get; private set; }

		// Registers the custom commands of the managers beside the engine and loads the starter's scenario.
		internal void Boot()
		{
			if (IsStarted) {
				return;
			}
			AdvCommandParser.ClearCustomCommands();
			foreach (AdvCustomCommandManager manager in GetComponentsInChildren<AdvCustomCommandManager>(true)) {
				manager.OnBootInit();
			}
			AdvEngineStarter starter = GetComponent<AdvEngineStarter>() ?? FindObjectOfType<AdvEngineStarter>();
			if (starter != null && !string.IsNullOrEmpty(starter.UrlScenarioData)) {
				LoadChapter(starter.UrlScenarioData);
			}
			IsStarted = true;
		}

		internal void LoadChapter(string url)
		{
			List<StringGridRow> rows;
			try {
				rows = StringGrid.ParseTsv(AssetFileManager.ReadText(url), url);
			} catch (Exception e) {
				Debug.LogError("scenario " + url + " not loaded: " + e.Message);
				return;
			}
			List<StringGridRow> current = null;
			foreach (StringGridRow row in rows) {
				string command = row.GetCell(AdvColumnName.Command.ToString());
				if (command.StartsWith("*", StringComparison.Ordinal)) {
					current = scenarios[command.Substring(1)] = new List<StringGridRow>();
				} else if (current != null) {
					current.Add(row);
				}
			}
		}

		// An unknown label ends the scenario at once.
		public void JumpScenario(string label)
		{
			Boot();
			running.Clear();
			List<StringGridRow> rows;
			if (!scenarios.TryGetValue(label, out rows)) {
				Debug.LogError("scenario label not found: " + label);
				IsPlaying = false;
				IsEndScenario = true;
				return;
			}
			foreach (StringGridRow row in rows) {
				running.Enqueue(row);
			}
			IsPlaying = true;
			IsEndScenario = false;
		}

		void Update()
		{
			if (!IsPlaying) {
				return;
			}
			if (running.Count == 0) {
				IsPlaying = false;
				IsEndScenario = true;
				return;
			}
			StringGridRow row = running.Dequeue();
			try {
				AdvCommandParser.CreateCommand(row, dataManager).DoCommand(this);
			} catch (Exception e) {
				Debug.LogError(row + ": " + e.Message);
			}
		}
	}
}
