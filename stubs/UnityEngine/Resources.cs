// Stand-in for the Unity engine: UnityEngine.Resources. Text data ships as plain files in 001_AnimationOrTween/Resources
// (or $UNITY_RESOURCES); every other path is an engine asset (prefab, sound, material, ...) answered by a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv" };
		// What Unity's asset database would tell of the project's untyped loads.
		static readonly KeyValuePair<string, Type>[] assetKinds = {
			new KeyValuePair<string, Type>("SoundBGM/", typeof(AudioClip)),
			new KeyValuePair<string, Type>("SoundSE/", typeof(AudioClip)),
			new KeyValuePair<string, Type>("Other/AtlasBase/Mat", typeof(Material)),
		};
		static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();
		static string folder;

		static string Folder
		{
			get
			{
				if (folder != null) return folder;
				folder = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
				if (string.IsNullOrEmpty(folder)) {
					folder = string.Empty;
					for (var d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); d != null; d = d.Parent) {
						string f = Path.Combine(d.FullName, "001_AnimationOrTween", "Resources");
						if (Directory.Exists(f)) { folder = f; break; }
					}
				}
				return folder;
			}
		}

		static TextAsset ReadText(string path)
		{
			if (Folder.Length == 0) return null;
			foreach (var ext in textExtensions) {
				string f = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar) + ext);
				if (File.Exists(f)) return new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) };
			}
			return null;
		}

		public static Object Load(string path) { return Load(path, null); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		/// <summary>
		/// Never gives null: a path with no text file gets a blank placeholder, kept per type and
		/// path, while Unity gives null for a missing asset or one of another type.
		/// </summary>
		static Object Load(string path, Type type)
		{
			if (type == null || type.IsAssignableFrom(typeof(TextAsset))) {
				var text = ReadText(path);
				if (text != null) return text;
			}
			if (type == null) {
				type = typeof(GameObject);
				foreach (var k in assetKinds) if (path.StartsWith(k.Key)) type = k.Value;
			}
			string key = type.Name + ":" + path;
			Object o;
			if (placeholders.TryGetValue(key, out o) && o) return o;
			string last = path.Substring(path.LastIndexOf('/') + 1);
			o = type == typeof(GameObject) ? new GameObject(last, true) : (Object)Activator.CreateInstance(type, true);
			o.name = last;
			if (!placeholders.ContainsKey(key)) Debug.Log("Resources.Load: " + path + " is an engine asset, a blank placeholder stands in");
			placeholders[key] = o;
			return o;
		}

		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }

		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest(Load<T>(path)); }

		/// <summary>
		/// Unloads nothing and is done at once, while Unity frees the assets that nothing
		/// references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(true); }
	}
}
