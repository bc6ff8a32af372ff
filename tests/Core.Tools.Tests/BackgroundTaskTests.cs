/*
 * Exercises IBackgroundTaskExecutor.ScheduleTaskWithContinuation with a success continuation and
 * an error handler. Each test resolves an executor, disposes it at the end, and waits on
 * CallCounter rather than sleeping. Together the tests expect a pool-then-main-thread order along
 * a chain, a single main-thread error call, Cancel dropping queued jobs, and jobs scheduled after
 * Cancel still running.
 */
using System.Collections.Concurrent;
using Core.Tools.Tasks;

namespace Core.Tools.Tests;

public class BackgroundTaskTests
{
    [Fact]
    public async Task Work_runs_on_the_pool_and_its_continuation_on_the_main_thread_in_chain_order()
    {
        using var executor = TestApp.Resolve<IBackgroundTaskExecutor>();
        var steps = new ConcurrentQueue<string>();
        var done = new CallCounter();

        // The first job reports whether it ran on a pool thread, and its continuation records that
        // flag plus whether it runs on the main thread; "first continued True True" therefore
        // checks both.
        executor.ScheduleTaskWithContinuation(() => Step("first", Thread.CurrentThread.IsThreadPoolThread),
            onPool => { steps.Enqueue($"first continued {onPool} {TestApp.IsMainThread}"); done.Call(); }, _ => { });
        executor.ScheduleTaskWithContinuation(() => Step("second", true),
            _ => { steps.Enqueue("second continued"); done.Call(); }, _ => { });
        await done.WaitFor(2);

        // The asserted order expects the second job to start only after the first continuation, so
        // the jobs run as one chain.
        Assert.Equal(new[] { "first", "first continued True True", "second", "second continued" }, steps);

        bool Step(string name, bool result)
        {
            steps.Enqueue(name);
            return result;
        }
    }

    [Fact]
    public async Task A_failure_reaches_the_error_handler_once_on_the_main_thread()
    {
        using var executor = TestApp.Resolve<IBackgroundTaskExecutor>();
        var handled = new CallCounter();
        var continued = false;
        Exception? error = null;

        executor.ScheduleTaskWithContinuation<int>(() => throw new InvalidOperationException("boom"),
            _ => continued = true, exception => { error = exception; handled.Call(); });
        await handled.WaitFor(1);

        // Together with WaitFor(1), this expects the handler to be called once only.
        Assert.Equal(0, await handled.CountAfter(TestApp.QuietWindow));
        Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, handled.ThreadIds.Single());
        // GetBaseException unwraps any AggregateException, so the check holds whether the handler
        // gets the raw exception or a wrapped one.
        Assert.IsType<InvalidOperationException>(error!.GetBaseException());
        Assert.False(continued);
    }

    [Fact]
    public async Task Cancel_drops_the_chain()
    {
        using var executor = TestApp.Resolve<IBackgroundTaskExecutor>();
        using var gate = new ManualResetEventSlim();
        var calls = new CallCounter();

        // The gate keeps the first job running, so the second is still queued when Cancel runs.
        // Opening the gate afterwards must fire neither continuation nor handler of either job.
        executor.ScheduleTaskWithContinuation(() => gate.Wait(TestApp.Timeout), _ => calls.Call(), _ => calls.Call());
        executor.ScheduleTaskWithContinuation(() => 0, _ => calls.Call(), _ => calls.Call());
        executor.Cancel();
        gate.Set();

        Assert.Equal(0, await calls.CountAfter(TestApp.QuietWindow));
        // Scheduling after the quiet check shows the executor still works after Cancel.
        executor.ScheduleTaskWithContinuation(() => 1, _ => calls.Call(), _ => { });
        await calls.WaitFor(1);
    }

    [Fact]
    public async Task A_job_scheduled_right_after_Cancel_runs()
    {
        using var executor = TestApp.Resolve<IBackgroundTaskExecutor>();
        using var gate = new ManualResetEventSlim();
        var calls = new CallCounter();
        var result = 0;

        executor.ScheduleTaskWithContinuation(() => gate.Wait(TestApp.Timeout), _ => { }, _ => { });
        executor.ScheduleTaskWithContinuation(() => 0, _ => { }, _ => { });
        executor.Cancel();
        // Scheduled after Cancel but before the gate opens, so it follows the cancelled, blocked
        // job and must still deliver its own result, 99.
        executor.ScheduleTaskWithContinuation(() => 99, value => { result = value; calls.Call(); }, _ => calls.Call());
        gate.Set();
        await calls.WaitFor(1);

        Assert.Equal(99, result);
    }
}
