// Stand-ins for the engine's UnityEngine.Material, Texture and Texture2D: they keep what is set, draw nothing.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public byte[] bytes;
	}
}
