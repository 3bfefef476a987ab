using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: sets the settings, boots the game and runs frames and the typed commands, one a line.
/// </summary>
public static class Program {

	public static int Main(string[] args) {
		Boot.Settings settings = new Boot.Settings();
		string serve = null;
		int port = 18080;
		TextReader commands = Console.In;
		for (int i = 0; i < args.Length; i++) {
			switch (args[i]) {
			case "--data": settings.dataPath = args[++i]; break;
			case "--server": settings.serverAddress = args[++i]; break;
			case "--serve": serve = args[++i]; break;
			case "--port": port = int.Parse(args[++i]); break;
			case "--device-id": settings.deviceId = args[++i]; break;
			case "--country": settings.country = args[++i]; break;
			case "--mac": settings.macAddress = args[++i]; break;
			case "--step": settings.frameStep = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
			case "--seed": settings.seed = int.Parse(args[++i]); break;
			default: commands = new StreamReader(args[i]); break;
			}
		}
		GameServer server = null;
		if (serve != null) {
			// The game server stand-in runs beside the player, on this machine.
			server = GameServer.Start(port, serve, Console.Out);
			settings.serverAddress = "127.0.0.1:" + port;
		}
		Boot.Start(settings);
		string line;
		while (!Host.QuitRequested && (line = commands.ReadLine()) != null) {
			if (!Run(line.Trim())) {
				break;
			}
		}
		// However the run ends, the game quits as on the phone.
		Host.Quit();
		if (server != null) {
			server.Stop();
		}
		return 0;
	}

	/// <summary>
	/// Runs one command; false ends the run.
	/// </summary>
	public static bool Run(string line) {
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) {
			return true;
		}
		switch (words[0]) {
		case "frames":
			Host.Frames(int.Parse(words[1]));
			break;
		case "tap":
			GameObject target = GameObject.Find(words[1]);
			if (target == null) {
				Console.WriteLine("no active object " + words[1]);
			} else {
				Host.Tap(target);
				Host.Frame();
			}
			break;
		case "key":
			Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
			Host.Frames(2);
			break;
		case "dialog":
			// A tap on a button of the phone's dialog.
			if (!Device.Choose(words[1])) {
				Console.WriteLine("no " + words[1] + " button shows");
			}
			Host.Frame();
			break;
		case "click":
			Vector3 from = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
			Vector3 to = words.Length >= 5 ? new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0) : from;
			Host.MouseDown(from);
			Host.Frame();
			Host.MouseUp(to);
			Host.Frame();
			break;
		case "send":
			GameObject receiver = GameObject.Find(words[1]);
			if (receiver == null) {
				Console.WriteLine("no active object " + words[1]);
			} else {
				receiver.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null, SendMessageOptions.DontRequireReceiver);
				Host.Frame();
			}
			break;
		case "type":
			// The phone's keyboard hands the whole text to the input.
			GameObject input = GameObject.Find(words[1]);
			if (input == null || input.GetComponent<UIInput>() == null) {
				Console.WriteLine("no active input " + words[1]);
			} else {
				input.GetComponent<UIInput>().text = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : string.Empty;
				Host.Frame();
			}
			break;
		case "stage":
			// What the stage select's icon does: the set and the stage, then the Stage scene.
			WorldManager.worldMode = words.Length > 2 ? (WorldManager.Mode)Enum.Parse(typeof(WorldManager.Mode), words[2]) : WorldManager.Mode.Normal;
			WorldManager.SetStageNumber(int.Parse(words[1]));
			SceneManager2.instance.Load("Stage");
			Host.Frame();
			break;
		case "pause":
		case "resume":
			// The phone sends the game to the background and back.
			Host.Broadcast("OnApplicationPause", words[0] == "pause");
			Host.Frame();
			break;
		case "show":
			Show();
			break;
		case "quit":
			Host.Quit();
			return false;
		default:
			Console.WriteLine("unknown command " + words[0]);
			break;
		}
		return true;
	}

	/// <summary>
	/// The loaded scene, the text of the active labels and sprites, and the shown textures.
	/// </summary>
	public static void Show() {
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject go in Host.Objects) {
			if (!go.activeInHierarchy) {
				continue;
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text)) {
				Console.WriteLine("  label " + Path(go.transform) + ": " + label.text.Replace("\n", "\\n"));
			}
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) {
				Console.WriteLine("  sprite " + Path(go.transform) + ": " + sprite.spriteName);
			}
			Renderer renderer = go.GetComponent<Renderer>();
			if (renderer != null && renderer.material != null && renderer.material.mainTexture != null) {
				Texture2D loaded = renderer.material.mainTexture as Texture2D;
				Console.WriteLine("  texture " + Path(go.transform) + ": " + (loaded != null ? loaded.bytes.Length + " bytes" : renderer.material.mainTexture.name));
			}
		}
	}

	static string Path(Transform t) {
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
