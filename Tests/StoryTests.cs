/*
 * Runs a small tab-separated scenario sheet through a Utage AdvEngine built in code and checks
 * what the game's custom commands did. The constructor writes the sheet to the temporary cache
 * folder, puts the engine, config, starter and AdvCustomCommandManagerEx on one object, and sets
 * the manager's private title text field to a new label. Each test jumps to a label, steps the
 * engine until the scenario ends, then reads the label's text and the collected log lines.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Utage;
using Xunit;

public class StoryTests : System.IDisposable
{
	readonly List<string> log = new List<string>();
	readonly AdvEngine engine;
	readonly UguiNovelText title;
	readonly AdvCustomCommandManagerEx custom;

	// The story scene as its prefab holds it: the engine with its starter, config and the game's custom commands.
	public StoryTests()
	{
		Engine.Reset();
		// Subscribed before any scenario runs so every message the commands log lands in the list;
		// Dispose unsubscribes so later tests don't write into it.
		Application.logMessageReceived += Collect;
		string sheet = Path.Combine(Application.temporaryCachePath, "story_test.tsv");
		File.WriteAllText(sheet, "Command\tArg1\tText\n*Start\nTitleName\t\t第一章\nDebugLog\t\tstory debug\n\t\t勇者は旅立った\nTitleName\t\t\n*Start2\nTitleName\t\t第二章\nDebugLog\t\tsecond\n");
		GameObject root = new GameObject("AdvEngine");
		engine = root.AddComponent<AdvEngine>();
		root.AddComponent<AdvConfig>();
		root.AddComponent<AdvEngineStarter>().UrlScenarioData = sheet;
		custom = root.AddComponent<AdvCustomCommandManagerEx>();
		title = new GameObject("TitleName").AddComponent<UguiNovelText>();
		SetTitleText(title);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Collect;
	}

	void Collect(string text, string stack, LogType type)
	{
		log.Add(type + " " + text);
	}

	void SetTitleText(UguiNovelText text)
	{
		typeof(AdvCustomCommandManagerEx).GetField("titleNameText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(custom, text);
	}

	[Fact]
	public void CustomCommandsRunThroughParserHookToScenarioEnd()
	{
		engine.JumpScenario("Start");
		Assert.False(engine.IsEndScenario);
		Engine.Run(20, () => engine.IsEndScenario);
		Assert.True(engine.IsEndScenario);
		Assert.Equal("第一章", title.text);
		Assert.Contains("Log story debug", log);
		Assert.Contains("Log [story] 勇者は旅立った", log);
		// The run stops at the end of the *Start section, so the DebugLog under *Start2 never
		// runs.
		Assert.DoesNotContain("Log second", log);
		// The last TitleName in *Start has an empty text cell: it logs an error, yet the scenario
		// still ends.
		Assert.Contains(log, l => l.StartsWith("Error") && l.Contains("Text is empty"));
	}

	[Fact]
	public void TitleNameWithoutTextObjectDoesNothing()
	{
		SetTitleText(null);
		engine.JumpScenario("Start2");
		Engine.Run(20, () => engine.IsEndScenario);
		Assert.True(engine.IsEndScenario);
		Assert.Contains("Log second", log);
		Assert.Null(title.text);
		Assert.DoesNotContain(log, l => l.StartsWith("Error"));
	}
}
