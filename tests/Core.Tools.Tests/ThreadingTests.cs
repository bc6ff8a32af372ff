/*
 * Checks thread placement and thread asserts: tasks started through the factories run on their
 * scheduler's thread, the asserts tell the main and UI threads apart, and the initialization gate
 * holds queued main-thread work until it is started once. Each lambda reports whether it ran where
 * expected, so one combined assertion covers all placements. Tests that turn test tools on turn
 * them off again in finally.
 */
using Core.Tools.Application;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using Core.Tools.Tasks;
using Core.Tools.Threading;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.TaskFactory;

namespace Core.Tools.Tests;

public class ThreadingTests
{
    [Fact]
    public async Task Tasks_run_on_the_thread_of_their_scheduler()
    {
        var taskFactory = TestApp.Resolve<ITaskFactory>();
        var schedulers = TestApp.Resolve<ITaskSchedulersProvider>();

        var onMain = await taskFactory.StartNew(() => TestApp.IsMainThread, CancellationToken.None, schedulers.MainThread);
        var onUI = await taskFactory.StartNew(() => TestApp.IsUIThread, CancellationToken.None, schedulers.UIThread);
        // The thread-pool scheduler is checked through IsThreadPoolThread, since it has no single
        // thread id to compare.
        var onPool = await taskFactory.StartNew(() => Thread.CurrentThread.IsThreadPoolThread, CancellationToken.None, schedulers.ThreadPool);
        var mainFactoryOnMain = await TestApp.Resolve<MainThreadTaskFactory>().StartNew(() => TestApp.IsMainThread);
        var uiFactoryOnUI = await TestApp.Resolve<UIThreadTaskFactory>().StartNew(() => TestApp.IsUIThread);
        // Even on an already completed task, the continuation runs on the main-thread scheduler.
        var continuedOnMain = await taskFactory.ContinueWith(Task.CompletedTask, _ => TestApp.IsMainThread, CancellationToken.None, TaskContinuationOptions.None, schedulers.MainThread);

        Assert.True(onMain && onUI && onPool && mainFactoryOnMain && uiFactoryOnUI && continuedOnMain);
    }

    [Fact]
    public async Task Thread_asserts_and_ids_tell_the_main_and_UI_threads()
    {
        var mainThreadId = TestApp.Container.MainThreadExecutor.ThreadId!.Value;

        Assert.Equal(mainThreadId, TestApp.Resolve<IMainThreadIdProvider>().MainThreadId);
        Assert.Equal(Environment.CurrentManagedThreadId, TestApp.Resolve<ICurrentThreadIdProvider>().CurrentThreadId);
        Assert.True(await TestApp.OnMainThread(MainThreadAssert.IsMainThread));
        Assert.False(MainThreadAssert.IsMainThread());
        Assert.True(await TestApp.OnMainThread(() => new CheckThreadStrategy(mainThreadId).IsCurrentThreadValid()));
        await TestApp.OnMainThread(() => ThreadAssert.AlwaysThreadIs(mainThreadId));
        // With test tools off, a wrong thread throws InvalidOperationException; an undefined
        // ThreadKind value such as 7 is rejected with ArgumentOutOfRangeException.
        Assert.Throws<InvalidOperationException>(() => ThreadAssert.AlwaysThreadIs(mainThreadId));
        Assert.Throws<ArgumentOutOfRangeException>(() => ThreadAssert.AlwaysThreadIs((ThreadKind)7));
    }

    [Fact]
    public async Task Main_and_UI_asserts_log_a_wrong_thread_and_throw_only_with_test_tools()
    {
        using var console = new ConsoleCapture();
        // With test tools off, this wrong-thread check only logs the error asserted at the end.
        ThreadAssert.IsUI();
        TestTools.Initialize(true);
        try
        {
            await InfrastructureServices.UIThreadDispatcher.ExecuteAsync(ThreadAssert.IsUI, "UI assert", Threading.Dispatcher.DispatcherPriority.Middle, CancellationToken.None);
            // NotImportant accepts any thread.
            ThreadAssert.AlwaysThreadIs(ThreadKind.NotImportant);
            // With test tools on, the same kind of wrong-thread check throws
            // TestToolsInternalException instead.
            Assert.Throws<TestToolsInternalException>(() => ThreadAssert.AlwaysThreadIs(ThreadKind.Main));
        }
        finally
        {
            TestTools.Initialize(false);
        }

        Assert.Contains(console.Lines, line => line.EndsWith("|Error|UIThreadAssert|Thread is not UIThread"));
    }

    [Fact]
    public async Task Work_waits_for_the_initialization_gate_and_then_runs_on_the_main_thread()
    {
        var provider = TestApp.Resolve<IAppServicesInitializedTaskProvider>();
        var calls = new CallCounter();
        using var cancelled = new CancellationTokenSource();
        cancelled.Cancel();

        // Work queued before initialization is held; the call with an already cancelled token is
        // expected never to run.
        provider.ExecuteInMainThreadWhenInitialized(calls.Call, "Before", CancellationToken.None);
        provider.ExecuteInMainThreadWhenInitialized(calls.Call, "Cancelled", cancelled.Token);
        Assert.Equal(0, calls.Count);
        Assert.False(provider.InitializedTask.IsCompleted);

        await TestApp.OnMainThread(provider.StartInitializing);
        provider.ExecuteInMainThreadWhenInitialized(calls.Call, "After", Cancellation.PublicCancellationToken.None);
        // Two calls are awaited, "Before" and "After"; the quiet-window check at the end shows the
        // cancelled one never arrives.
        await calls.WaitFor(2);

        Assert.True(provider.IsInitialized);
        Assert.True(provider.InitializedTask.IsCompleted);
        Assert.All(calls.ThreadIds, id => Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, id));
        // A second start is rejected; the provider comes from the shared container, so this test
        // starts it only once.
        await Assert.ThrowsAsync<InvalidOperationException>(() => TestApp.OnMainThread(provider.StartInitializing));
        Assert.Equal(0, await calls.CountAfter(TestApp.QuietWindow));
    }

    [Fact]
    public async Task A_rejected_second_start_releases_the_initialization_lock()
    {
        // A fresh provider, separate from the container's, so this test's starts do not affect the
        // other test.
        var provider = new AppServicesInitializedTaskProvider();
        var calls = new CallCounter();
        await TestApp.OnMainThread(provider.StartInitializing);
        await Assert.ThrowsAsync<InvalidOperationException>(() => TestApp.OnMainThread(provider.StartInitializing));

        // The call is made off the main thread and bounded by the timeout, so a lock left held by
        // the rejected start shows up as a timeout instead of a hang.
        await Task.Run(() => provider.ExecuteInMainThreadWhenInitialized(calls.Call, "After a rejected start", CancellationToken.None)).WaitAsync(TestApp.Timeout);
        await calls.WaitFor(1);

        Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, calls.ThreadIds.Single());
    }
}
