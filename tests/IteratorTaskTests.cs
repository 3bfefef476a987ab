/*
 * Checks the iterator task library: a task wraps an IEnumerator, is stepped by MoveNext, and gets
 * its result from a report callback. Steps logs and yields 1 and 2 and then reports its value;
 * Fail yields once and then throws; Loop checks its token on every step. Run steps a task to its
 * end synchronously, and continuations, errors and cancellation are checked against the log and
 * the task status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aiming.IteratorTasks;
using Xunit;

public class IteratorTaskTests {

	static IEnumerator Steps(string name, int value, List<string> log, Action<int> report) {
		for (int i = 1; i <= 2; i++) {
			log.Add(name + " " + i);
			yield return i;
		}
		// The report comes only after the last step, so a task's result exists once its enumerator
		// finishes.
		report(value);
	}

	static IEnumerator Fail(string message) {
		yield return null;
		throw new InvalidOperationException(message);
	}

	static IEnumerator Loop(CancellationToken token) {
		while (true) {
			token.ThrowIfCancellationRequested();
			yield return null;
		}
	}

	static void Run(Task task) {
		// No frame or delay between steps: all the chained work happens inside this loop.
		while (task.MoveNext()) { }
	}

	[Fact]
	public void ATaskSteppedToItsEndHoldsTheReportedResult() {
		List<string> log = new List<string>();
		Task<int> task = new Task<int>(r => Steps("a", 7, log, r));
		List<object> current = new List<object>();
		while (task.MoveNext()) current.Add(task.Current);
		Assert.Equal(new object[] { 1, 2 }, current);
		Assert.Equal(TaskStatus.RanToCompletion, task.Status);
		Assert.Equal(7, task.Result);
	}

	[Fact]
	public void ContinuationsRunInOrderWithTheValue() {
		List<string> log = new List<string>();
		Task<int> first = new Task<int>(r => Steps("a", 2, log, r)).OnComplete(t => log.Add("complete " + t.Result));
		Task<int> second = first.ContinueWith<int>((x, r) => Steps("b", x * 10, log, r))
			.Select(x => { log.Add("select " + x); return x + 1; });
		// Trace: a reports 2 and OnComplete logs it; b gets 2 and reports 20; Select logs 20 and
		// returns 21; c's report logs "got 21".
		Task last = second.ContinueWith(x => Steps("c", 0, log, r => log.Add("got " + x)));
		// Building the chain starts nothing; steps only run from MoveNext.
		Assert.Empty(log);
		Run(last);
		Assert.Equal(new[] { "a 1", "a 2", "complete 2", "b 1", "b 2", "select 20", "c 1", "c 2", "got 21" }, log);
		Assert.Equal(21, second.Result);
		Assert.Null(last.Error);
	}

	[Fact]
	public void AnErrorFailsTheContinuationAndIsThrownByResult() {
		Task<int> first = new Task<int>(r => Fail("first"));
		Task<int> next = first.ContinueWith<int>((x, r) => Fail("second"));
		Run(next);
		Assert.Equal(TaskStatus.Faulted, first.Status);
		Assert.Equal(TaskStatus.Faulted, next.Status);
		// The first task's error is passed on as the same instance, so the second Fail never runs
		// and Result rethrows "first".
		Assert.Same(first.Error, next.Error);
		Assert.Equal("first", Assert.Throws<InvalidOperationException>(() => next.Result).Message);

		// A failed first task never starts the next one; an error in the second fails the chain.
		bool called = false;
		Task chain = new Task(Fail("first")).ContinueWithTask(() => { called = true; return new Task(Fail("second")); });
		Run(chain);
		Assert.False(called);
		Assert.Equal("first", chain.Error.Message);
		// Task.Return gives a task that already has its value, so only the continuation's own
		// error can fail the chain.
		chain = Task.Return(1).ContinueWith(x => Fail("second"));
		Run(chain);
		Assert.Equal("second", chain.Error.Message);
	}

	[Fact]
	public void ContinueWithTaskClearsTheResultBeforeTheContinuation() {
		List<string> log = new List<string>();
		Task<int> first = new Task<int>(r => Steps("a", 5, log, r)).Select(x => x * 2);
		int got = 0;
		Run(first.ContinueWithTask(x => { got = x; return new Task(Steps("b", 0, log, r => { })); }));
		Assert.Equal(10, got);
		// The continuation received 10, yet first's Result reads 0 afterwards.
		Assert.Equal(0, first.Result);
	}

	[Fact]
	public void CancelRunsTheHandlersBeforeTheFlagThenTheTaskFails() {
		CancellationTokenSource source = new CancellationTokenSource();
		List<bool> seen = new List<bool>();
		source.Token.Register(() => seen.Add(source.Token.IsCancellationRequested));
		Task<int> task = new Task<int>(r => Loop(source.Token));
		// Each of these steps passes the token check before the cancel.
		Assert.True(task.MoveNext());
		Assert.True(task.MoveNext());
		source.Cancel();
		// The handler ran while IsCancellationRequested was still false; the flag is set only
		// after it.
		Assert.Equal(new[] { false }, seen);
		Assert.True(source.Token.IsCancellationRequested);
		// The next step throws from the token check, so the task faults with TaskCanceledException
		// and Result rethrows it.
		Assert.False(task.MoveNext());
		Assert.IsType<TaskCanceledException>(task.Error);
		Assert.Throws<TaskCanceledException>(() => task.Result);
	}

	[Fact]
	public void ThrowIfCancellationRequestedThrowsTheReasonAndNoneNeverCancels() {
		CancellationTokenSource source = new CancellationTokenSource();
		TimeoutException reason = new TimeoutException();
		// Before Cancel this does not throw; after Cancel(reason) it throws the reason itself.
		source.Token.ThrowIfCancellationRequested();
		source.Cancel(reason);
		Assert.Same(reason, Assert.Throws<TimeoutException>(() => source.Token.ThrowIfCancellationRequested()));

		CancellationToken none = CancellationToken.None;
		// A handler registered on None never runs, or its throw would fail the test.
		none.Register(() => { throw new InvalidOperationException(); });
		Assert.False(none.IsCancellationRequested);
		none.ThrowIfCancellationRequested();
	}
}
