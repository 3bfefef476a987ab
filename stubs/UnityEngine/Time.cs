// Stand-in for the engine's UnityEngine.Time: a fixed frame step, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			time = 0f;
			frameCount = 0;
		}

		internal static void Advance()
		{
			deltaTime = Host.FrameStep * timeScale;
			time += deltaTime;
			realtimeSinceStartup += Host.FrameStep;
			frameCount++;
		}
	}
}
