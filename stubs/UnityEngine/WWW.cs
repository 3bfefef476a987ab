// Stand-in for the engine's UnityEngine.WWW: real HTTP. A request whose host is not this machine goes to the
// address of the host's setting (the game server stand-in), over plain HTTP whatever its scheme; the code's fixed
// address is never called.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal static readonly List<WWW> pending = new List<WWW>();
		readonly Task task;
		byte[] body;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			Uri uri = new Uri(url);
			if (!uri.IsLoopback) {
				uri = new Uri("http://" + Host.ServerAddress + uri.PathAndQuery);
			}
			task = Send(uri, form);
			pending.Add(this);
		}

		public string error { get; private set; }

		// Done from the frame after the request, once the host has waited for the answer: never within the frame that
		// made it, as on the engine.
		bool answered;

		public bool isDone {
			get { return answered; }
		}

		public string text {
			get { return body == null ? string.Empty : Encoding.UTF8.GetString(body); }
		}

		public Texture2D texture {
			get {
				Texture2D t = new Texture2D();
				t.bytes = body;
				return t;
			}
		}

		public void Dispose()
		{
			body = null;
		}

		async Task Send(Uri uri, WWWForm form)
		{
			try {
				HttpResponseMessage response = form == null ? await client.GetAsync(uri) : await client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
				body = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		// The host waits for the answers of the last frame's requests, so runs are repeatable.
		internal static void WaitAll()
		{
			foreach (WWW www in pending.ToArray()) {
				www.task.Wait();
				www.answered = true;
			}
			pending.Clear();
		}
	}
}
