/*
 * Adds a typed result to the base iterator task. The starter constructor hands the routine a
 * setter that stores its value in _result, and Result returns that value or rethrows Error. Each
 * continuation reads Result inside a lambda passed to a continuation task. Select and the
 * two-argument ContinueWith are built on ContinueWithTask<U>.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace Aiming.IteratorTasks
{
	public class Task<T> : Task
	{
		private T _result;

		internal Task() { }
		
		internal  Task(T result) : base(TaskStatus.RanToCompletion) { _result = result; }
		
       	public Task(Func<Action<T>, IEnumerator> starter)
		{
			this.Routine = starter( r => { this._result = r; } );
		}

		public Task ContinueWithTask(Func<T, Task> continuation)
		{
			return new ContinuationTask(this, 
				() => {
					// Reading Result rethrows Error if it is set. The field is then reset to
					// default, so this task drops the value and a later Result returns default. A
					// collection is forced before the continuation runs.
					var resultbuf = this.Result;
					this._result = default(T);
					System.GC.Collect();
					
					return continuation(resultbuf);
				});
		}

		public Task ContinueWith(Func<T, IEnumerator> continuation)
		{
			return base.ContinueWithTask(() => {
				return new Task(continuation(this.Result));
			});
		}

		public Task<U> ContinueWithTask<U>(Func<T, Task<U>> continuation)
		{
			return new ContinuationTask<U>(this,
				() => {
					var resultbuf = this.Result;
					return continuation(resultbuf);
            	});
		}

		public Task<U> ContinueWith<U>(Func<T, Action<U>, IEnumerator> continuation)
		{
			// Adapts the two-argument routine into a Task<U> whose starter receives the
			// antecedent's result together with the setter.
			Func<T, Task<U>> lambda = x => new Task<U>((Action<U> a) => continuation(x, a));
			return ContinueWithTask(lambda);
		}
		
		public virtual T Result {
			get {
				if (Error != null) throw Error;
				return _result;
			}
		}
		
		public Task<T> OnComplete(Action<Task<T>> callback)
		{
			base.OnComplete(t => callback(this));
			return this;
		}
		
		private Task<T> Check()
		{
			if (Error != null) throw Error;
			return this;
		}
		
		public Task<U> Select<U>(Func<T, U> selector)
		{
			return ContinueWithTask(x => Task.Return<U>(selector(x)));
		}
	}
}
