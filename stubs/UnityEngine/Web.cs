// Stand-in for the Unity engine (WWW and UnityEngine.Networking.UnityWebRequest).
// file:// URLs and plain paths are read from disk; http(s) goes through HttpClient. UnityWebRequest.hostOverrides
// maps a host name to a base address (e.g. "coupons.example" -> "http://127.0.0.1:5123") that replaces the URL's
// scheme, host and port before the request; that is how tests point the game's fixed server name at a local server.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	// One request: done once the bytes (or the error) are in.
	class WebFetch
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		public byte[] data = new byte[0];
		public long status;
		public string error;
		public bool networkError;
		public bool isDone => done;

		public WebFetch(string url)
		{
			url = Rewrite(url);
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				Task.Run(async () =>
				{
					try
					{
						using (var resp = await client.GetAsync(url))
						{
							data = await resp.Content.ReadAsByteArrayAsync();
							status = (int)resp.StatusCode;
							if (status >= 400) error = "HTTP/1.1 " + status + " " + resp.ReasonPhrase;
						}
					}
					catch (Exception ex) { error = ex.InnerException?.Message ?? ex.Message; networkError = true; }
					done = true;
				});
				return;
			}
			try { data = File.ReadAllBytes(LocalPath(url)); status = 200; }
			catch (Exception ex) { error = ex is FileNotFoundException || ex is DirectoryNotFoundException ? "Cannot open file: " + url : ex.Message; networkError = true; }
			done = true;
		}

		static string LocalPath(string url)
		{
			if (!url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return url;
			var p = Uri.UnescapeDataString(url.Substring(5)).TrimStart('/');
			return Path.DirectorySeparatorChar == '\\' && p.Length > 1 && p[1] == ':' ? p : "/" + p;
		}

		static string Rewrite(string url)
		{
			if (UnityWebRequest.hostOverrides.Count == 0 || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
			if (!UnityWebRequest.hostOverrides.TryGetValue(uri.Host, out var target)) return url;
			int start = url.IndexOf("//", StringComparison.Ordinal) + 2, slash = url.IndexOf('/', start);
			return target.TrimEnd('/') + (slash < 0 ? "/" : url.Substring(slash));
		}

		public string Text()
		{
			var d = data;
			int skip = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(d, skip, d.Length - skip);
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly WebFetch fetch;
		public WWW(string url) { this.url = url; fetch = new WebFetch(url); }
		public string url { get; }
		public bool isDone => fetch.isDone;
		public override bool keepWaiting => !isDone;
		public byte[] bytes => isDone ? fetch.data : new byte[0];
		public string text => isDone ? fetch.Text() : "";
		public string error => isDone ? fetch.error : null;
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		public void Dispose() { }
	}

	namespace Networking
	{
		public class DownloadHandler
		{
			internal WebFetch fetch;
			public string text => fetch != null && fetch.isDone ? fetch.Text() : null;
		}
		public class DownloadHandlerBuffer : DownloadHandler { }

		public class UnityWebRequestAsyncOperation : AsyncOperation
		{
			public UnityWebRequest webRequest { get; internal set; }
		}

		public class UnityWebRequest : IDisposable
		{
			public static readonly System.Collections.Generic.Dictionary<string, string> hostOverrides = new System.Collections.Generic.Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			WebFetch fetch;

			public UnityWebRequest(string url, string method = "GET") { this.url = url; this.method = method; }
			public static UnityWebRequest Get(string url) => new UnityWebRequest(url) { downloadHandler = new DownloadHandlerBuffer() };

			public string url { get; set; }
			public string method { get; set; }
			public DownloadHandler downloadHandler { get; set; }
			public bool isDone => fetch != null && fetch.isDone;
			/// <summary>
			/// Unlike Unity, where an HTTP error status sets isHttpError and leaves isNetworkError
			/// false, any status of 400 or more counts as a network error in this stub.
			/// </summary>
			public bool isNetworkError => isDone && (fetch.networkError || fetch.status >= 400);
			public bool isError => isNetworkError;
			public string error => isDone ? fetch.error : null;

			public UnityWebRequestAsyncOperation SendWebRequest()
			{
				if (fetch == null) fetch = new WebFetch(url);
				if (downloadHandler != null) downloadHandler.fetch = fetch;
				return new UnityWebRequestAsyncOperation { webRequest = this, doneCheck = () => fetch.isDone };
			}
			public UnityWebRequestAsyncOperation Send() => SendWebRequest();
			/// <summary>
			/// Dispose frees nothing here; in Unity it releases the request's native resources.
			/// </summary>
			public void Dispose() { }
		}
	}
}
