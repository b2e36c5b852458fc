// Stand-in for the game server: runs GameServer on 127.0.0.1 until stopped (Ctrl+C).
using System;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		var server = new GameServer();
		Console.WriteLine("game server stand-in on " + server.Start(string.IsNullOrEmpty(port) ? 8765 : int.Parse(port)));
		var stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		stop.WaitOne();
		server.Stop();
	}
}
