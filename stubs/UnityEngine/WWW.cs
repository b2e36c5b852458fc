// Stand-in for the Unity engine: UnityEngine.WWW, a real HTTP request (GET, or POST of a WWWForm) run on a background task.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly HttpWebRequest request;
		volatile bool done;
		volatile float received;
		byte[] body = new byte[0];
		string failure;
		readonly int world = Engine.world;

		public WWW(string url) : this(url, (byte[])null) { }

		public WWW(string url, WWWForm form) : this(url, form.data) { }

		WWW(string url, byte[] postData)
		{
			this.url = url;
			Interlocked.Increment(ref Engine.pendingHttp);
			try {
				request = (HttpWebRequest)WebRequest.Create(url);
			} catch (Exception e) {
				Finish(null, e.Message);
				return;
			}
			Task.Run(() => Fetch(postData));
		}

		public string url { get; private set; }

		void Fetch(byte[] postData)
		{
			string error = null;
			byte[] data = null;
			try {
				if (postData != null) {
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = postData.Length;
					using (var s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (var response = (HttpWebResponse)request.GetResponse()) data = Read(response);
			} catch (WebException e) {
				var r = e.Response as HttpWebResponse;
				if (r != null) {
					error = (int)r.StatusCode + " " + r.StatusDescription;
					try { data = Read(r); } catch (Exception) { }
					r.Close();
				} else error = e.Message;
			} catch (Exception e) {
				error = e.Message;
			}
			Finish(data, error);
		}

		byte[] Read(HttpWebResponse response)
		{
			long length = response.ContentLength;
			var ms = new MemoryStream();
			var buf = new byte[8192];
			using (var s = response.GetResponseStream()) {
				int n;
				while ((n = s.Read(buf, 0, buf.Length)) > 0) {
					ms.Write(buf, 0, n);
					if (length > 0) received = (float)ms.Length / length;
				}
			}
			return ms.ToArray();
		}

		void Finish(byte[] data, string error)
		{
			lock (this) {
				if (done) return;
				body = data ?? new byte[0];
				failure = error;
				received = 1f;
				done = true;
			}
			if (world == Engine.world) Interlocked.Decrement(ref Engine.pendingHttp);
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

		public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }

		public bool isDone { get { return done; } }

		public float progress { get { return received; } }

		public string error { get { return done ? failure : null; } }

		/// <summary>
		/// Empty before done, where Unity's WWW refuses to give bytes or text until isDone.
		/// </summary>
		public byte[] bytes { get { return done ? body : new byte[0]; } }

		public string text { get { return done ? Encoding.UTF8.GetString(body) : string.Empty; } }

		public override bool keepWaiting { get { return !done; } }

		public void Dispose()
		{
			if (done) return;
			if (request != null) request.Abort();
			Finish(null, "aborted");
		}
	}
}
