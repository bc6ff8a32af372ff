/*
 * Tests the main-thread dispatcher published by InfrastructureServices. It covers which thread
 * work runs on, priority order, how cancellation and exceptions reach the returned tasks, inline
 * execution through TryExecuteSyncOrSchedule, and the Scheduled, Started and Finished events
 * around a blocking call. Thread identity is checked against the executors in TestApp's container,
 * and waits are bounded by TestApp.Timeout.
 */
using System.Collections.Concurrent;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Tests;

public class DispatcherTests
{
    /// <summary>
    /// Read on each access, so it follows whatever dispatcher InfrastructureServices publishes at
    /// that moment.
    /// </summary>
    private static IMobileMainThreadDispatcher Dispatcher => InfrastructureServices.MainThreadDispatcher;

    [Fact]
    public async Task Work_runs_on_the_main_and_on_the_UI_thread()
    {
        var mainThreadId = await Dispatcher.ExecuteAsync(() => Environment.CurrentManagedThreadId, "Main", DispatcherPriority.Low, CancellationToken.None);
        var uiThreadId = await InfrastructureServices.UIThreadDispatcher.ExecuteAsync(() => Environment.CurrentManagedThreadId, "UI", DispatcherPriority.Low, CancellationToken.None);

        Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, mainThreadId);
        Assert.Equal(TestApp.Container.UIThreadExecutor.ThreadId, uiThreadId);
    }

    [Fact]
    public async Task High_skips_the_queue_and_Middle_runs_before_Low()
    {
        var order = new ConcurrentQueue<string>();
        using var started = new ManualResetEventSlim();
        using var gate = new ManualResetEventSlim();
        // The blocker holds the main thread until gate is set. The three items queued next
        // therefore wait together, and their run order reflects only priority.
        var blocker = Dispatcher.ExecuteAsync(() => { started.Set(); gate.Wait(); }, "Blocker", DispatcherPriority.Low, CancellationToken.None);
        started.Wait(TestApp.Timeout);

        var low = Dispatcher.ExecuteAsync(() => order.Enqueue("Low"), "Low", DispatcherPriority.Low, CancellationToken.None);
        var middle = Dispatcher.ExecuteAsync(() => order.Enqueue("Middle"), "Middle", DispatcherPriority.Middle, CancellationToken.None);
        // High is queued last but is expected to run first, then Middle, then Low.
        var high = Dispatcher.ExecuteAsync(() => order.Enqueue("High"), "High", DispatcherPriority.High, CancellationToken.None);
        gate.Set();
        await Task.WhenAll(blocker, low, middle, high).WaitAsync(TestApp.Timeout);

        Assert.Equal(new[] { "High", "Middle", "Low" }, order);
    }

    [Fact]
    public async Task A_cancelled_action_is_skipped_and_its_task_is_cancelled()
    {
        var ran = false;
        using var cancellationTokenSource = new CancellationTokenSource();
        // The token is cancelled before scheduling. Both the void and the value overloads must
        // return cancelled tasks, and the action must never run.
        cancellationTokenSource.Cancel();

        var task = Dispatcher.ExecuteAsync(() => ran = true, "Cancelled", DispatcherPriority.Middle, cancellationTokenSource.Token);

        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => task.WaitAsync(TestApp.Timeout));
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() =>
            Dispatcher.ExecuteAsync(() => 1, "Cancelled value", DispatcherPriority.Middle, cancellationTokenSource.Token).WaitAsync(TestApp.Timeout));
        Assert.False(ran);
    }

    [Fact]
    public async Task A_throwing_action_faults_its_task_and_the_queue_goes_on()
    {
        // The exception stays in its own task. The item queued behind it still runs and yields 42.
        var failing = Dispatcher.ExecuteAsync(() => throw new InvalidOperationException("boom"), "Failing", DispatcherPriority.Middle, CancellationToken.None);
        var next = Dispatcher.ExecuteAsync(() => 42, "Next", DispatcherPriority.Middle, CancellationToken.None);

        var exception = await Assert.ThrowsAsync<InvalidOperationException>(() => failing.WaitAsync(TestApp.Timeout));
        Assert.Equal("boom", exception.Message);
        Assert.Equal(42, await next.WaitAsync(TestApp.Timeout));
    }

    [Fact]
    public async Task TryExecuteSyncOrSchedule_runs_inline_on_the_main_thread_and_schedules_elsewhere()
    {
        // On the main thread, the call runs the action before returning, so ran is set and the
        // task is already complete when checked.
        var inline = await TestApp.OnMainThread(() =>
        {
            var ran = false;
            var task = Dispatcher.TryExecuteSyncOrSchedule(() => ran = true, "Inline", DispatcherPriority.Low, CancellationToken.None);
            return ran && task.IsCompleted;
        });
        var scheduledOnMainThread = false;
        // From the test thread, the same call schedules the action instead, and the action is seen
        // running on the main thread.
        await Dispatcher.TryExecuteSyncOrSchedule(() => scheduledOnMainThread = TestApp.IsMainThread, "Scheduled", Cancellation.PublicCancellationToken.None)
                        .WaitAsync(TestApp.Timeout);

        Assert.True(inline);
        Assert.True(scheduledOnMainThread);
    }

    [Fact]
    public async Task ExecuteBlocking_waits_for_the_action_and_raises_the_events()
    {
        var events = new ConcurrentQueue<string>();
        Action<DispatcherPriority> onScheduled = priority => events.Enqueue($"Scheduled {priority}");
        Action<DispatcherPriority, Action> onStarted = (priority, _) => events.Enqueue($"Started {priority}");
        Action<DispatcherPriority> onFinished = priority => events.Enqueue($"Finished {priority}");
        var dispatcherEvents = TestApp.Resolve<IMainThreadDispatcherEvents>();
        dispatcherEvents.Scheduled += onScheduled;
        dispatcherEvents.Started += onStarted;
        dispatcherEvents.Finished += onFinished;
        try
        {
            var ranOnMainThread = false;
            // ExecuteBlocking returns only after the action has run, so ranOnMainThread can be
            // read at once even with the 50 ms sleep.
            TestApp.Resolve<IBlockingMainThreadMarshaller>().ExecuteBlocking(() =>
            {
                Thread.Sleep(50);
                ranOnMainThread = TestApp.IsMainThread;
            }, "Blocking");
            Assert.True(ranOnMainThread);
            // The blocking call raises Started and Finished at High but no Scheduled event.
            Assert.Equal(new[] { "Started High", "Finished High" }, events);

            await Dispatcher.ExecuteAsync(() => { }, "Events", DispatcherPriority.Middle, CancellationToken.None).WaitAsync(TestApp.Timeout);
            // Finished may arrive after the awaited task completes, so the test spins until five
            // events are in: two from the blocking call and three from this call.
            SpinWait.SpinUntil(() => events.Count == 5, TestApp.Timeout);
            Assert.Equal(new[] { "Scheduled Middle", "Started Middle", "Finished Middle" }, events.Skip(2));
        }
        finally
        {
            // The events object comes from TestApp and outlives this test, so its handlers are
            // removed here.
            dispatcherEvents.Scheduled -= onScheduled;
            dispatcherEvents.Started -= onStarted;
            dispatcherEvents.Finished -= onFinished;
        }
    }
}
