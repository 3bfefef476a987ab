// Stand-in for the engine's UnityEngine.Time: a fixed frame step, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
		}

		internal static void Advance()
		{
			deltaTime = Host.FrameStep * timeScale;
			realtimeSinceStartup += Host.FrameStep;
		}
	}
}
