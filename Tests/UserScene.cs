using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

// ServerScene with the stand-in's user logged in and the title's chain after it stopped, so a test's flow runs alone.
public abstract class UserScene : ServerScene
{
	GameServer served;

	protected UserScene()
	{
		GameValue.allMasterDataLoadEnd = false;
		LoadUser();
		// MasterData then starts UserController.Login; stop it there and clear what it left
		Engine.Run(3000, () => GameValue.allMasterDataLoadEnd);
		GameCore.instance.StopAllCoroutines();
		Engine.Run(3000, () => Sent("user/check_total_login") != null);
		lock (server.Requests) server.Requests.Clear();
		CustomGameObject.AllClearChild(GameCore.instance.Main);
		Engine.Step();
	}

	public override void Dispose()
	{
		base.Dispose();
		if (served != null) served.Stop();
	}

	/// <summary>From now on the given scenes are answered with the given JSON (a second server on a copy of the data).</summary>
	protected void Serve(params string[] sceneAndJson)
	{
		string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
		string copy = Path.Combine(Application.temporaryCachePath, "answers");
		if (Directory.Exists(copy)) Directory.Delete(copy, true);
		foreach (string file in Directory.GetFiles(data, "*", SearchOption.AllDirectories)) {
			Directory.CreateDirectory(Path.GetDirectoryName(copy + file.Substring(data.Length)));
			File.Copy(file, copy + file.Substring(data.Length));
		}
		for (int i = 0; i < sceneAndJson.Length; i += 2) {
			string path = Path.Combine(copy, sceneAndJson[i] + ".json");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, sceneAndJson[i + 1]);
		}
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		served = new GameServer(copy);
		GameApi.url = served.Start(port);
	}

	/// <summary>The last form POSTed with this scene, or null.</summary>
	protected Dictionary<string, string> Sent(string scene)
	{
		var all = served != null ? served.Requests : server.Requests;
		lock (all) return all.LastOrDefault(x => x["scene"] == scene);
	}

	/// <summary>The window or screen of that name the flow left in Main.</summary>
	protected static GameObject InMain(string name)
	{
		return CustomGameObject.FindChild(GameCore.instance.Main, name);
	}
}
