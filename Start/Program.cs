// The start: points the game at its server, builds the main scene and runs the engine's frame loop.
using System;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Settings: GAME_API_URL (the server; without it the server stand-in runs in this process on
	/// GAME_SERVER_PORT or 8765) and the frame count (first argument or GAME_FRAMES, default 900).
	/// Runs until nothing is left to run or the frames are done; exits 1 if the game logged an error.
	/// </summary>
	static int Main(string[] args)
	{
		string frames = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_FRAMES");
		string url = Environment.GetEnvironmentVariable("GAME_API_URL");
		GameServer server = null;
		if (string.IsNullOrEmpty(url)) {
			server = new GameServer();
			url = server.Start(GameServer.Port());
		}
		int errors = 0;
		Application.logMessageReceived += (text, stack, type) => {
			if (type == LogType.Error || type == LogType.Exception) errors++;
			// The release build turns the game's console log off in GameCore.Init; the start still shows it.
			if (!Debug.logger.logEnabled) Console.WriteLine((type == LogType.Log ? "" : type + ": ") + text + (stack == "" ? "" : "\n" + stack));
		};
		GameApi.url = url;
		Scene.Build();
		int ran = Engine.Run(string.IsNullOrEmpty(frames) ? 900 : int.Parse(frames));
		Console.WriteLine("start: " + ran + " frames, " + (Engine.IsIdle ? "nothing left to run" : "frame limit") + ", " + errors + " errors");
		if (server != null) {
			server.Stop();
		}
		return errors == 0 ? 0 : 1;
	}
}
