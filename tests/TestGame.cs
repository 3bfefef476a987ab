using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A started game for one test: its own data folder, and the server stand-in answering from a folder of answers.
/// </summary>
public sealed class TestGame : IDisposable {

	public readonly string dataPath;
	public readonly GameServer server;
	public readonly StringWriter output = new StringWriter();
	readonly Boot.Settings settings;

	/// <summary>
	/// answers: a folder under tests/Answers (its files copied in), or null for a service that answers nothing.
	/// </summary>
	public TestGame(string answers = null, string country = "JP", string deviceId = "device-1") {
		dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		string folder = Path.Combine(dataPath, "answers");
		Directory.CreateDirectory(folder);
		if (answers != null) {
			Copy(Path.Combine(AppContext.BaseDirectory, "Answers", answers), folder);
		}
		int port = FreePort();
		server = GameServer.Start(port, folder);
		Host.Out = output;
		settings = new Boot.Settings { dataPath = dataPath, serverAddress = "127.0.0.1:" + port, deviceId = deviceId, country = country };
		Boot.Start(settings);
	}

	/// <summary>
	/// Quits as the player's quit command does and starts again on the same data folder, as a new process would.
	/// </summary>
	public void Restart() {
		Program.Run("quit");
		Boot.Start(settings);
	}

	/// <summary>
	/// Writes an answer of the server stand-in, e.g. Answer("user/checkUtil", "{...}").
	/// </summary>
	public void Answer(string path, string json) {
		string file = Path.Combine(dataPath, "answers", path + ".json");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, json);
	}

	public string[] Requests() {
		Host.WaitForAnswers();
		lock (server.Requests) {
			return server.Requests.ToArray();
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, or fails after the given number.
	/// </summary>
	public void Until(Func<bool> condition, int frames = 300) {
		for (int i = 0; i < frames; i++) {
			if (condition()) {
				return;
			}
			Host.Frame();
		}
		Assert.True(condition(), "condition not reached in " + frames + " frames");
	}

	public void Dispose() {
		server.Stop();
		Host.Reset(dataPath);
		Host.Out = Console.Out;
		try {
			Directory.Delete(dataPath, true);
		} catch (IOException) {
		}
	}

	static int FreePort() {
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	static void Copy(string from, string to) {
		foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
			string target = Path.Combine(to, Path.GetRelativePath(from, file));
			Directory.CreateDirectory(Path.GetDirectoryName(target));
			File.Copy(file, target, true);
		}
	}
}
