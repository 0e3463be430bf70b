// Stand-in for the Unity engine's WWW: GET, and POST with headers, over HttpClient (which honours
// the usual http_proxy setting), and file:// URLs read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		Task task;
		int frame = Engine.frameCount;
		byte[] data;
		string err;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			if (url.StartsWith("file://"))
			{
				string path = "/" + url.Substring(7).TrimStart('/');
				if (File.Exists(path)) data = File.ReadAllBytes(path);
				else err = "Couldn't open file " + path;
				return;
			}
			task = Fetch(url, postData, headers);
			lock (Engine.requests) Engine.requests.Add(this);
		}

		async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? System.Net.Http.HttpMethod.Get : System.Net.Http.HttpMethod.Post, url);
				if (postData != null) request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				HttpResponseMessage response = await client.SendAsync(request);
				data = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				err = e.Message;
			}
		}

		// Each frame first waits for the requests under way.
		internal static void AwaitAll()
		{
			WWW[] pending;
			lock (Engine.requests) { pending = Engine.requests.ToArray(); Engine.requests.Clear(); }
			foreach (WWW w in pending) w.task.Wait(TimeSpan.FromSeconds(15));
		}

		// An answer comes no sooner than the second frame after the request, as over a network.
		public bool isDone { get { return Engine.frameCount > frame + 1 && (task == null || task.IsCompleted); } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? err : null; } }
		public byte[] bytes { get { return isDone ? data : null; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(0, 0) { bytes = bytes }; } }
	}
}
