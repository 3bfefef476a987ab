// Stand-in for the engine's UnityEngine.AsyncOperation: a scene load waiting for its activation.
namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool allowSceneActivation = true;
		public bool isDone { get; internal set; }
	}
}
