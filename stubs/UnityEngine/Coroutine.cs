// Stand-in for the engine's UnityEngine.Coroutine: an iterator stepped once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		internal bool done;

		internal Coroutine(IEnumerator routine)
		{
			stack.Push(routine);
		}

		static bool Waiting(object o)
		{
			if (o is AsyncOperation) {
				return !((AsyncOperation)o).isDone;
			}
			if (o is WWW) {
				return !((WWW)o).isDone;
			}
			if (o is Coroutine) {
				return !((Coroutine)o).done;
			}
			return false;
		}

		// A yielded IEnumerator runs inside this one; a yielded AsyncOperation, WWW or Coroutine is waited for.
		internal void Step()
		{
			if (Waiting(waitFor)) {
				return;
			}
			waitFor = null;
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					// As in the engine, an error is logged and ends this coroutine; the game goes on.
					Debug.LogException(e);
					stack.Clear();
					break;
				}
				if (!moved) {
					stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) {
					stack.Push((IEnumerator)current);
					continue;
				}
				waitFor = current;
				return;
			}
			done = true;
		}
	}
}
