/*
 * Starts GameApi.Execute from a coroutine on a scene object and steps frames until the chain ends.
 * It runs once against an HttpListener that echoes the method, content type and form fields, and
 * once with nothing listening. The constructor and Dispose reset the engine. Dispose also clears
 * the static GameApi.url so it does not carry into other tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// GameApi.Execute, the game's request coroutine, run on the engine stand-in's frame loop against a local HTTP server.
public class GameApiTests : IDisposable
{
	/// <summary>
	/// An empty MonoBehaviour that only hosts the coroutine.
	/// </summary>
	class Host : MonoBehaviour { }

	public GameApiTests() { Engine.Reset(); }

	public void Dispose() { Engine.Reset(); GameApi.url = string.Empty; }

	// Runs api.Execute nested in a coroutine of a scene object, as the controllers do, until the chain ends.
	static int RunToEnd(GameApi api)
	{
		bool ended = false;
		new GameObject("Host").AddComponent<Host>().StartCoroutine(Chain(api, () => ended = true));
		// Steps at most 3000 frames and returns how many were run.
		int frames = Engine.Run(3000, () => ended);
		Assert.True(ended, "the coroutine chain did not end");
		return frames;
	}

	static IEnumerator Chain(GameApi api, Action done)
	{
		yield return api.Execute();
		done();
	}

	[Fact]
	public void ExecutePostsTheFormAndReadsTheAnswer()
	{
		int port = ServerScene.FreePort();
		var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		try {
			// The handler decodes the URL-encoded body and answers with one string that shows
			// exactly what arrived.
			var answered = server.GetContextAsync().ContinueWith(t => {
				var ctx = t.Result;
				string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
				var form = new Dictionary<string, string>();
				foreach (var pair in body.Split('&')) {
					var kv = pair.Split('=');
					// A plus sign stands for a space in form encoding, so it is replaced before
					// unescaping.
					form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
				}
				byte[] answer = Encoding.UTF8.GetBytes(ctx.Request.HttpMethod + " " + ctx.Request.ContentType + " scene=" + form["scene"] + " v=" + form["app_version"] + " name=" + form["name"]);
				ctx.Response.OutputStream.Write(answer, 0, answer.Length);
				ctx.Response.Close();
			});
			GameApi.url = "http://127.0.0.1:" + port + "/api";
			var api = new GameApi();
			api.AddParam("scene", "user/data_load");
			// The ampersand and equals sign must be escaped by GameApi, or the handler's split
			// would break the field apart.
			api.AddParam("name", "勇者 & co=1");
			// A second "scene" parameter is added, but the first value is the one sent.
			api.AddParam("scene", "ignored");
			RunToEnd(api);
			// The handler runs on another thread, so its completion is awaited for up to 5
			// seconds.
			Assert.True(((IAsyncResult)answered).AsyncWaitHandle.WaitOne(5000));
			Assert.True(api.isDone);
			Assert.False(api.isError);
			Assert.Equal("POST application/x-www-form-urlencoded scene=user/data_load v=" + GameDefine.app_version + " name=勇者 & co=1", api.result);
			Assert.False(GameApi.isExecute);
			Assert.True(Engine.IsIdle);
		} finally {
			server.Close();
		}
	}

	[Fact]
	public void ExecuteWithNothingListeningEndsWithTheError()
	{
		GameApi.url = "http://127.0.0.1:" + ServerScene.FreePort() + "/api";
		var api = new GameApi();
		api.AddParam("scene", "user/data_load");
		RunToEnd(api);
		Assert.True(api.isDone);
		Assert.True(api.isError);
		Assert.False(string.IsNullOrEmpty(api.error));
		// On a failed connection, result holds the same text as error.
		Assert.Equal(api.error, api.result);
	}
}
