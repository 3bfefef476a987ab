using System.Collections;
using System;

namespace Aiming.IteratorTasks
{
	/// <summary>
	/// Drives first to its end, then the task that next returns. It fails with the first task's
	/// Error without calling next, or with the second task's Error.
	/// </summary>
	public class ContinuationTask : Task
	{
		public ContinuationTask(Task first, Func<Task> next)
		{
			this.Routine = Run(first, next);
		}

		internal static IEnumerator Run(Task first, Func<Task> next)
		{
			while (first.MoveNext()) yield return first.Current;
			if (first.Error != null) throw first.Error;

			var second = next();
			while (second.MoveNext()) yield return second.Current;
			if (second.Error != null) throw second.Error;
		}
	}

	/// <summary>
	/// The same chain, which reports the second task's result as its own.
	/// </summary>
	public class ContinuationTask<U> : Task<U>
	{
		public ContinuationTask(Task first, Func<Task<U>> next)
			: base(report => ContinuationTask.Run(first,
				() => next().OnComplete(t => { if (t.Error == null) report(t.Result); })))
		{
		}
	}
}
