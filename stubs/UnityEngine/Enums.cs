// Stand-ins for the engine's small enums and constants: KeyCode, RuntimePlatform, SendMessageOptions, SleepTimeout.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape,
		Menu
	}

	public enum RuntimePlatform
	{
		Android,
		LinuxPlayer
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}

namespace UnityEngine.UI
{
	// The engine's UI namespace, imported by Score.cs; nothing of it is used.
	internal static class Namespace
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	// The engine's social namespace, imported by BuyDiamondWindow.cs; nothing of it is used.
	internal static class Namespace
	{
	}
}
