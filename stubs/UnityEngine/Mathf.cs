// Stand-in for the engine's UnityEngine.Mathf.
namespace UnityEngine
{
	public static class Mathf
	{
		public static float Clamp01(float value)
		{
			return value < 0f ? 0f : (value > 1f ? 1f : value);
		}
	}
}
