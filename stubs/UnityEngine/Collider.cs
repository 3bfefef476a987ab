// Stand-ins for the engine's UnityEngine.Collider and BoxCollider: an on/off flag, no physics.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
	}
}
