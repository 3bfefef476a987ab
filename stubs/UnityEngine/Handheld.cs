// Stand-in for the engine's UnityEngine.Handheld: the device's busy indicator, kept as a flag.
namespace UnityEngine
{
	public static class Handheld
	{
		public static bool activityIndicator { get; private set; }

		public static void StartActivityIndicator()
		{
			activityIndicator = true;
		}

		public static void StopActivityIndicator()
		{
			activityIndicator = false;
		}
	}
}
