// Stand-in for the game server: answers each POSTed scene from data/<scene>.json (or .txt), {"status":false} when it has none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public class GameServer
{
	// The scenes whose answers the client decrypts with CustomString.DecryptString.
	static readonly string[] encrypted = { "game/download", "gacha/info_data", "admin/get_master_animation_list", "convert/convert_other", "convert/game_convert" };
	readonly string dataPath;
	HttpListener listener;

	public GameServer(string dataPath = null)
	{
		this.dataPath = dataPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
	}

	public string Url { get; private set; }

	/// <summary>The forms POSTed so far, oldest first.</summary>
	public readonly List<Dictionary<string, string>> Requests = new List<Dictionary<string, string>>();

	/// <summary>The port setting: the given argument, else GAME_SERVER_PORT, else 8765.</summary>
	public static int Port(string arg = null)
	{
		string port = string.IsNullOrEmpty(arg) ? Environment.GetEnvironmentVariable("GAME_SERVER_PORT") : arg;
		return string.IsNullOrEmpty(port) ? 8765 : int.Parse(port);
	}

	public string Start(int port)
	{
		Url = "http://127.0.0.1:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
		return Url;
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening) {
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			try { Answer(context); } catch (Exception e) { Console.Error.WriteLine(e); context.Response.Abort(); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		string body;
		using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) {
			body = reader.ReadToEnd();
		}
		string scene;
		Dictionary<string, string> form = Form(body);
		lock (Requests) Requests.Add(form);
		form.TryGetValue("scene", out scene);
		string text = Read(scene);
		Console.WriteLine("[server] " + scene + (text == null ? " -> status false" : string.Empty));
		if (text == null) {
			text = "{\"status\":false}";
		}
		if (Array.IndexOf(encrypted, scene) >= 0) {
			text = text.EncryptString();
		}
		byte[] bytes = Encoding.UTF8.GetBytes(text);
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	string Read(string scene)
	{
		if (scene == null || !Regex.IsMatch(scene, "^[a-z_]+(/[a-z_]+)*$")) {
			return null;
		}
		foreach (string ext in new[] { ".json", ".txt" }) {
			string path = Path.Combine(dataPath, scene + ext);
			if (File.Exists(path)) {
				return File.ReadAllText(path).Trim();
			}
		}
		return null;
	}

	static Dictionary<string, string> Form(string body)
	{
		var form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&')) {
			int i = pair.IndexOf('=');
			if (i > 0) {
				form[Decode(pair.Substring(0, i))] = Decode(pair.Substring(i + 1));
			}
		}
		return form;
	}

	static string Decode(string s)
	{
		return Uri.UnescapeDataString(s.Replace('+', ' '));
	}
}
