// Stand-in for the Unity engine: UnityEngine.Application (data folders under the temp dir, log event, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static bool runInBackground;
		public static int targetFrameRate = -1;

		public static bool isPlaying { get { return true; } }

		static string Folder(string name)
		{
			string root = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (string.IsNullOrEmpty(root)) root = Path.Combine(Path.GetTempPath(), "unity-standin");
			string dir = Path.Combine(root, name);
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static string persistentDataPath { get { return Folder("persistent"); } }

		public static string temporaryCachePath { get { return Folder("cache"); } }

		/// <summary>
		/// Only logs the URL, unlike Unity, whose OpenURL hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			var h = logMessageReceived;
			if (h != null) h(condition, stackTrace, type);
		}
	}
}
