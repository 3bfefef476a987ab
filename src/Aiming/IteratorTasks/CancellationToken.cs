/*
 * Pairs a cancellation source with its tokens: the source holds the flag, an optional reason and
 * the Canceled event, and each token reads through to that source. A default token has no source,
 * so it never reports cancellation and ignores Register.
 */
using System;

namespace Aiming.IteratorTasks
{
	public struct CancellationToken
	{
		CancellationTokenSource _source;
		
		internal CancellationToken(CancellationTokenSource source)
		{
			_source = source;
		}
		
		public static CancellationToken None = default(CancellationToken);
	
		public bool IsCancellationRequested
		{
			get { return _source != null && _source.IsCancellationRequested; }
		}
		
		public void Register(Action onCanceled)
		{
			if (_source != null)
				_source.Canceled += onCanceled;
		}
		
		public void ThrowIfCancellationRequested()
		{
			if (IsCancellationRequested) {
				// Throws the exception given to Cancel(Exception), or a new TaskCanceledException
				// after a plain Cancel().
				var exception = _source.CancelReason ?? new TaskCanceledException();
				throw exception;
			}
		}
	}
	
	/* like .NET's CancellationTokenSource */
	public class CancellationTokenSource
	{
		private Exception _cancelReason = null;
	
		public CancellationTokenSource()
		{
			Token = new CancellationToken(this);
		}
		
		public CancellationToken Token { get; private set; }
		
		public bool IsCancellationRequested { get; private set; }
		
		public void Cancel()
		{
			// Handlers run before the flag is set, so a handler that reads IsCancellationRequested
			// still sees false.
			if (Canceled != null)
				Canceled();
			IsCancellationRequested = true;
		}
		
		public void Cancel(Exception cancelReason)
		{
			_cancelReason = cancelReason;
			Cancel();
		}
		
		internal Exception CancelReason { get { return _cancelReason; } }
		
		internal event Action Canceled;
	}
}
