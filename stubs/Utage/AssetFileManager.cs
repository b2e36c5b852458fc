// Stand-in for the Utage story engine: Utage.AssetFileManager (reads scenario files: a local path, or a download kept in the cache folder).
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Utage
{
	public static class AssetFileManager
	{
		static string CacheDir { get { return Path.Combine(FileIOManagerBase.SdkTemporaryCachePath, "Cache"); } }

		static string[] Extensions(AssetFileType type)
		{
			switch (type) {
			case AssetFileType.Text: return new[] { ".txt" };
			case AssetFileType.Bytes: return new[] { ".bytes" };
			default: return new[] { ".csv", ".tsv" };
			}
		}

		public static void DeleteCacheFileAll(AssetFileType type)
		{
			if (!Directory.Exists(CacheDir)) {
				return;
			}
			foreach (string ext in Extensions(type)) {
				foreach (string file in Directory.GetFiles(CacheDir, "*" + ext)) {
					File.Delete(file);
				}
			}
		}

		// Throws when the file cannot be read or downloaded.
		internal static string ReadText(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile) {
				return File.ReadAllText(uri != null && uri.IsFile ? uri.LocalPath : url, Encoding.UTF8);
			}
			string hash;
			using (MD5 md5 = MD5.Create()) {
				hash = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
			}
			string cache = Path.Combine(CacheDir, hash + Path.GetExtension(uri.AbsolutePath));
			if (!File.Exists(cache)) {
				using (WebClient client = new WebClient()) {
					client.Encoding = Encoding.UTF8;
					string text = client.DownloadString(uri);
					Directory.CreateDirectory(CacheDir);
					File.WriteAllText(cache, text, Encoding.UTF8);
				}
			}
			return File.ReadAllText(cache, Encoding.UTF8);
		}
	}
}
