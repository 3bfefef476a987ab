// Stand-ins for the engine's UnityEngine.Renderer and MeshRenderer: keep their material, draw nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}
}
