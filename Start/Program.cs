// The start: points the game at its server, builds the main scene and runs the engine's frame loop.
using System;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Settings: GAME_API_URL (the server; without it the server stand-in runs in this process on
	/// GAME_SERVER_PORT or 8765) and the frame count (first argument or GAME_FRAMES, default 600).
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
		GameApi.url = url;
		Scene.Build();
		int ran = Engine.Run(string.IsNullOrEmpty(frames) ? 600 : int.Parse(frames));
		Console.WriteLine("start: " + ran + " frames run");
		if (server != null) {
			server.Stop();
		}
		return 0;
	}
}
