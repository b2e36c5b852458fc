using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// The start's scene against the game server's stand-in, for the tests of the game's jobs: GameCore's
// own Start (which opens the title) is kept from running, so only the flows a test starts run.
public abstract class ServerScene : IDisposable
{
	protected readonly GameServer server = new GameServer();

	protected ServerScene()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		if (Directory.Exists(GameDefine.DataPath)) Directory.Delete(GameDefine.DataPath, true);
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		GameApi.url = server.Start(port);
		Scene.Build();
		GameCore.instance.enabled = false;
		GameCore.instance.Init();
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		server.Stop();
	}

	/// <summary>Runs a flow of the game on the frame loop until it ends, or, given a condition, until that holds (for flows that hand on to another).</summary>
	protected static void Run(IEnumerator flow, Func<bool> until = null, int frames = 3000)
	{
		bool done = false;
		GameCore.instance.StartCoroutine(Wrap(flow, () => done = true));
		Engine.Run(frames, until ?? (() => done));
	}

	static IEnumerator Wrap(IEnumerator flow, Action end)
	{
		yield return GameCore.instance.StartCoroutine(flow);
		end();
	}

	/// <summary>Makes the stand-in's user as the title does (user/create, then user/data_load into UserModel.myUser).</summary>
	protected static void LoadUser()
	{
		UserModel.myUser.SetUser(null);
		Run(GameCore.instance.LoadC<UserController>().Create(), () => UserModel.myUser.userId != 0);
	}
}
