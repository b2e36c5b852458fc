// Stand-in for the game server: runs GameServer on 127.0.0.1 until stopped (Ctrl+C).
using System;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		var server = new GameServer();
		Console.WriteLine("game server stand-in on " + server.Start(GameServer.Port(args.Length > 0 ? args[0] : null)));
		var stop = new ManualResetEvent(false);
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
		stop.WaitOne();
		server.Stop();
	}
}
