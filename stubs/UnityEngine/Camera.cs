// Stand-in for the engine's UnityEngine.Camera: the screen is the world's x and y, one unit a pixel.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}
}
