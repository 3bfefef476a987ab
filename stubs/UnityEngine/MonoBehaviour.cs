// Stand-in for the engine's UnityEngine.MonoBehaviour: scripts, their messages and their coroutines.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		// The coroutine runs at once up to its first yield, then once a frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			if (coroutine.done) {
				coroutines.Remove(coroutine);
			}
			return coroutine;
		}
	}
}
