using System.Collections;
using System.Collections.Generic;
using System;

namespace Aiming.IteratorTasks
{
	/// <summary>
	/// A job that runs by stepping its Routine. The task is itself an iterator: each MoveNext steps
	/// the routine once, so a coroutine or a plain loop drives it to the end. An exception thrown
	/// by a step ends the task as Faulted with that Error.
	/// </summary>
	public class Task : IEnumerator
	{
		private List<Action<Task>> _callbacks = new List<Action<Task>>();

		public Task() : this(TaskStatus.Created) { }

		public Task(TaskStatus status) { Status = status; }

		public Task(IEnumerator routine) : this() { Routine = routine; }

		public IEnumerator Routine { get; protected set; }

		public TaskStatus Status { get; private set; }

		public Exception Error { get; private set; }

		private bool IsCompleted {
			get { return Status == TaskStatus.RanToCompletion || Status == TaskStatus.Faulted; }
		}

		public object Current {
			get { return Routine != null ? Routine.Current : null; }
		}

		public bool MoveNext()
		{
			if (IsCompleted) return false;
			Status = TaskStatus.Running;
			try {
				if (Routine != null && Routine.MoveNext()) return true;
			}
			catch (Exception e) {
				Complete(e);
				return false;
			}
			Complete(null);
			return false;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The callback runs once the task completes, or at once when it already has.
		/// </summary>
		public Task OnComplete(Action<Task> callback)
		{
			if (IsCompleted) callback(this);
			else _callbacks.Add(callback);
			return this;
		}

		public Task ContinueWithTask(Func<Task> continuation)
		{
			return new ContinuationTask(this, continuation);
		}

		public static Task<U> Return<U>(U value)
		{
			return new Task<U>(value);
		}

		private void Complete(Exception error)
		{
			Error = error;
			Status = error == null ? TaskStatus.RanToCompletion : TaskStatus.Faulted;
			var callbacks = _callbacks;
			_callbacks = new List<Action<Task>>();
			foreach (var callback in callbacks) callback(this);
		}
	}
}
