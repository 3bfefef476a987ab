// Stand-in for the engine's UnityEngine.Application: scene loads, URLs, quitting and the data folder.
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static string persistentDataPath {
			get { return Host.DataPath; }
		}

		public static RuntimePlatform platform {
			get { return Host.Platform; }
		}

		public static bool isEditor {
			get { return false; }
		}

		// The scene is built when the operation is allowed to activate, at the end of a frame.
		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Host.pendingLoad = op;
			Host.pendingScene = name;
			return op;
		}

		public static void OpenURL(string url)
		{
			Host.Out.WriteLine("OpenURL " + url);
			Host.OpenedUrls.Add(url);
		}

		// The game quits at the end of the frame, when the scripts get OnApplicationQuit.
		public static void Quit()
		{
			Host.Out.WriteLine("Application.Quit");
			Host.QuitRequested = true;
		}
	}
}
