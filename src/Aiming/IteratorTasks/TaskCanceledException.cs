using System;

namespace Aiming.IteratorTasks
{
	/// <summary>
	/// Thrown by CancellationToken.ThrowIfCancellationRequested when Cancel was given no reason.
	/// </summary>
	public class TaskCanceledException : Exception
	{
		public TaskCanceledException() : base("The task was canceled.") { }
	}
}
