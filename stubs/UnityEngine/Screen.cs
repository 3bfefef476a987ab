// Stand-in for the engine's UnityEngine.Screen: a fixed portrait screen that keeps what is set.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 640;
		public static int sleepTimeout;
	}
}
