// Stand-in for the engine's UnityEngine.Debug: prints to the host's output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Out.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Host.Out.WriteLine("Error: " + message);
		}

		public static void LogException(Exception e)
		{
			Host.Out.WriteLine("Exception: " + e);
		}
	}
}
