// Stand-in for the Unity engine: WWW and WWWForm do real requests: http(s) through HttpClient in the background
// (isDone turns true when the response has been read), file:// from disk. The URL is first rewritten by the
// StandIn URL map; while StandIn.Reachability is NotReachable every non-file request fails as on an offline device.
// WWWForm sends text fields url-encoded; a form with binary data goes as multipart/form-data (RFC 7578), the
// request taking the Content-Type, with its boundary, that the form gave the body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly string requestUrl;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		long received, length;
		byte[] data;
		string failure;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			requestUrl = url;
			string target = StandIn.MappedUrl(url);
			if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
				string path = new Uri(target).LocalPath;
				if (File.Exists(path)) { data = File.ReadAllBytes(path); } else { failure = "Couldn't open file " + path; }
				done = true;
			} else if (StandIn.Reachability == NetworkReachability.NotReachable) {
				failure = "Unable to resolve host: No address associated with hostname";
				done = true;
			} else {
				Task.Run(() => Send(target, postData));
			}
		}

		async Task Send(string url, byte[] postData)
		{
			try {
				var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) {
					request.Content = new ByteArrayContent(postData);
					string type;
					request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(WWWForm.types.TryGetValue(postData, out type) ? type : "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancel.Token)) {
					string status = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
					var h = new Dictionary<string, string>();
					foreach (var pair in response.Headers.Concat(response.Content.Headers)) { h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value); }
					h["STATUS"] = status;
					h["RESPONSE_CODE"] = ((int)response.StatusCode).ToString();
					length = response.Content.Headers.ContentLength ?? 0;
					var body = new MemoryStream();
					using (Stream stream = await response.Content.ReadAsStreamAsync(cancel.Token)) {
						var chunk = new byte[65536];
						int n;
						while ((n = await stream.ReadAsync(chunk, 0, chunk.Length, cancel.Token)) > 0) {
							body.Write(chunk, 0, n);
							received += n;
						}
					}
					headers = h;
					data = body.ToArray();
					if (!response.IsSuccessStatusCode) { failure = status; }
				}
			} catch (Exception) {
				failure = cancel.IsCancellationRequested ? "Aborted" : "Cannot connect to destination host";
			}
			done = true;
		}

		public override bool keepWaiting { get { return !done; } }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : length > 0 ? (float)received / length : 0f; } }
		/// <summary>Null on success; the HTTP status line (e.g. "HTTP/1.1 404 Not Found") on an error status.</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public string url { get { return requestUrl; } }
		/// <summary>Header names in capitals, plus "STATUS" (the status line) and "RESPONSE_CODE" (the number).</summary>
		public Dictionary<string, string> responseHeaders { get { return headers; } }
		public AssetBundle assetBundle { get { return AssetBundle.FromText(text, Path.GetFileName(requestUrl)); } }

		public void Dispose() { cancel.Cancel(); }
	}

	public class WWWForm
	{
		/// <summary>The Content-Type of each multipart body the form gave, for the request that sends it.</summary>
		internal static readonly ConditionalWeakTable<byte[], string> types = new ConditionalWeakTable<byte[], string>();
		readonly List<string> fields = new List<string>();
		readonly MemoryStream parts = new MemoryStream();
		readonly string boundary = Guid.NewGuid().ToString("N");
		bool binary;

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddField(string fieldName, string value, Encoding e)
		{
			fields.Add(HttpUtility.UrlEncode(fieldName, e) + "=" + HttpUtility.UrlEncode(value, e));
			Part(fieldName, null, "text/plain; charset=" + e.WebName, e.GetBytes(value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			binary = true;
			Part(fieldName, fileName, mimeType ?? "application/octet-stream", contents);
		}

		void Part(string name, string fileName, string type, byte[] contents)
		{
			string file = fileName == null ? "" : "; filename=\"" + fileName + "\"";
			parts.Write(Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + name + "\"" + file + "\r\nContent-Type: " + type + "\r\n\r\n"));
			parts.Write(contents);
			parts.Write(Encoding.ASCII.GetBytes("\r\n"));
		}

		public byte[] data
		{
			get {
				if (!binary) { return Encoding.ASCII.GetBytes(string.Join("&", fields)); }
				byte[] body = parts.ToArray().Concat(Encoding.ASCII.GetBytes("--" + boundary + "--\r\n")).ToArray();
				types.Add(body, "multipart/form-data; boundary=" + boundary);
				return body;
			}
		}
	}
}

namespace UnityEngine.Networking
{
	/// <summary>Declared so that `using UnityEngine.Networking;` compiles; the game makes its requests with WWW.</summary>
	public class UnityWebRequest { }
}
