/*
 * States a Task passes through while MoveNext steps it.
 */
namespace Aiming.IteratorTasks
{
	public enum TaskStatus
	{
		Created,
		Running,
		/// <summary>
		/// This and Faulted mean completed; MoveNext then returns false.
		/// </summary>
		RanToCompletion,
		Faulted,
	}
}
