// Stand-in for the game's web service: answers each POST to /jewels11web/rest/<path> with <data folder>/<path>.json,
// and each GET of <path> with <data folder>/<path>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

/// <summary>
/// Serves the answer files of one data folder on 127.0.0.1 and records one line per request:
/// the method, the path and the decoded form fields. It computes nothing for the game.
/// </summary>
public class GameServer {
	const string Root = "/jewels11web/rest/";

	/// <summary>
	/// The printed request lines, in order. Lock it while reading from another thread.
	/// </summary>
	public List<string> Requests = new List<string>();

	HttpListener listener;
	string folder;
	TextWriter log;

	public static GameServer Start(int port, string folder) {
		return Start(port, folder, null);
	}
	public static GameServer Start(int port, string folder, TextWriter log) {
		var server = new GameServer();
		server.folder = folder;
		server.log = log;
		server.listener = new HttpListener();
		server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.listener.Start();
		var thread = new Thread(server.Run);
		thread.IsBackground = true;
		thread.Start();
		return server;
	}

	public void Stop() {
		listener.Close();
	}

	void Run() {
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (HttpListenerException) {
				return;
			} catch (ObjectDisposedException) {
				return;
			}
			try {
				Answer(context);
			} catch (ObjectDisposedException) {
				// The listener has answered already (411 for a POST without a length).
			} catch (IOException) {
				// The client hung up.
			}
		}
	}

	void Answer(HttpListenerContext context) {
		HttpListenerRequest request = context.Request;
		string body;
		using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
			body = reader.ReadToEnd();
		}
		string path = request.Url.AbsolutePath;
		string file = null;
		if (request.HttpMethod == "POST" && path.StartsWith(Root)) {
			path = path.Substring(Root.Length);
			file = Path.Combine(folder, path + ".json");
		} else if (request.HttpMethod == "GET") {
			// A file of the game's other hosts (the more-app link and icon) lies at its own path.
			file = Path.Combine(folder, path.TrimStart('/'));
		}
		string line = request.HttpMethod + " " + path;
		if (body.Length > 0) {
			line += " " + Fields(body);
		}
		HttpListenerResponse response = context.Response;
		if (file != null && File.Exists(file)) {
			Print(line);
			byte[] bytes = File.ReadAllBytes(file);
			response.StatusCode = 200;
			response.ContentType = "application/json";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
		} else {
			Print(line + " -> 404");
			response.StatusCode = 404;
		}
		response.Close();
	}

	/// <summary>
	/// Decodes an application/x-www-form-urlencoded body, keeping the fields' order.
	/// </summary>
	static string Fields(string body) {
		var fields = new List<string>();
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
			int equals = pair.IndexOf('=');
			if (equals < 0) {
				fields.Add(WebUtility.UrlDecode(pair));
			} else {
				fields.Add(WebUtility.UrlDecode(pair.Substring(0, equals)) + "=" + WebUtility.UrlDecode(pair.Substring(equals + 1)));
			}
		}
		return string.Join("&", fields);
	}

	void Print(string line) {
		lock (Requests) {
			Requests.Add(line);
		}
		if (log != null) {
			lock (log) {
				log.WriteLine(line);
				log.Flush();
			}
		}
	}
}

static class Program {
	/// <summary>
	/// dotnet run --project stubs/GameServer -- &lt;port&gt; &lt;data folder&gt;; runs until killed.
	/// </summary>
	public static void Main(string[] args) {
		if (args.Length != 2) {
			Console.Error.WriteLine("usage: GameServer <port> <data folder>");
			Environment.Exit(2);
		}
		int port = int.Parse(args[0]);
		GameServer.Start(port, args[1], Console.Out);
		Console.WriteLine("listening on 127.0.0.1:" + port);
		Console.Out.Flush();
		Thread.Sleep(Timeout.Infinite);
	}
}
