using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// The start's scene against the game server's stand-in, for the tests of the game's jobs: GameCore's
// own Start (which opens the title) is kept from running, so only the flows a test starts run.
public abstract class ServerScene : IDisposable
{
	protected GameServer server = new GameServer();
	bool served;

	protected ServerScene()
	{
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		if (Directory.Exists(GameDefine.DataPath)) Directory.Delete(GameDefine.DataPath, true);
		GameApi.url = server.Start(FreePort());
		Scene.Build();
		GameCore.instance.enabled = false;
		GameCore.instance.Init();
	}

	internal static int FreePort()
	{
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		return port;
	}

	/// <summary>Answers a scene with the given JSON from now on: the server moves to a copy of its data holding it.</summary>
	protected void Serve(string scene, string json)
	{
		string copy = Path.Combine(Application.temporaryCachePath, "served");
		if (!served) {
			string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
			if (Directory.Exists(copy)) Directory.Delete(copy, true);
			foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories)) {
				Directory.CreateDirectory(Path.GetDirectoryName(copy + file.Substring(data.Length)));
				File.Copy(file, copy + file.Substring(data.Length));
			}
			server.Stop();
			server = new GameServer(copy);
			GameApi.url = server.Start(FreePort());
			served = true;
		}
		string path = Path.Combine(copy, scene + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, json);
	}

	/// <summary>The last form the flow POSTed with this scene, or null.</summary>
	protected Dictionary<string, string> Sent(string scene)
	{
		lock (server.Requests) return server.Requests.FindLast(x => x["scene"] == scene);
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
