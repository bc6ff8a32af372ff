/*
 * Tests deferred and throttled events running on the main-thread timers. Several requests made in
 * one main-thread turn must raise once, and no further raise may follow within a quiet window. The
 * throttled event can also raise the first request at once. One test builds a DeferredEvent
 * directly over a factory that captures its timer, so it can count ticks and see when the timer
 * stops.
 */
using Core.Tools.Timers;
using Core.Tools.Timers.DeferredEvent;
using Core.Tools.Timers.EventWithThrottling;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Core.Tools.Tests;

public class EventTimerTests
{
    [Fact]
    public async Task Deferred_event_raises_once_for_several_requests()
    {
        var raised = new CallCounter();
        using var deferredEvent = TestApp.Resolve<IDeferredEventsFactory>().Create(TestApp.TimerInterval);
        deferredEvent.Raised += raised.Call;

        await TestApp.OnMainThread(() =>
        {
            for (var i = 0; i < 5; i++)
                deferredEvent.RaiseIfNeeded();
        });

        // Waits for the first raise, expects none more over TestApp.QuietWindow, and expects the
        // raise on the main thread.
        await raised.WaitFor(1);
        Assert.Equal(0, await raised.CountAfter(TestApp.QuietWindow));
        Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, raised.ThreadIds.Single());
    }

    [Fact]
    public async Task Deferred_event_postpones_repeated_requests_up_to_maxScheduledTickCount_and_stops_when_idle()
    {
        var timerFactory = new CapturingTimerFactory(TestApp.Resolve<IPowerConsumingMainThreadTimerFactory>());
        var ticks = 0;
        var raisedAtTick = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        var stoppedAtTick = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
        // maxScheduledTickCount is 3 and maxIdleTick is 2. Requesting again on each tick postpones
        // the raise until tick 3; after two idle ticks the timer is expected to be stopped when
        // tick 5 runs.
        using var deferredEvent = new DeferredEvent(TestApp.TimerInterval, maxScheduledTickCount: 3, maxIdleTick: 2, TimerPriority.Normal, timerFactory);
        // ticks + 1 names the tick in progress, because the test's handler increments ticks only
        // after the deferred event has handled that tick.
        deferredEvent.Raised += () => raisedAtTick.TrySetResult(ticks + 1);
        timerFactory.Timer!.Tick += () =>
        {
            ticks++;
            if (!raisedAtTick.Task.IsCompleted)
                deferredEvent.RaiseIfNeeded();
            else if (!timerFactory.Timer.IsStarted)
                stoppedAtTick.TrySetResult(ticks);
        };

        await TestApp.OnMainThread(() =>
        {
            deferredEvent.RaiseIfNeeded();
            deferredEvent.RaiseIfNeeded();
        });

        Assert.Equal(3, await raisedAtTick.Task.WaitAsync(TestApp.Timeout));
        Assert.Equal(5, await stoppedAtTick.Task.WaitAsync(TestApp.Timeout));
    }

    [Fact]
    public async Task Throttled_event_raises_once_for_requests_within_an_interval()
    {
        var raised = new CallCounter();
        using var throttled = TestApp.Resolve<IEventWithThrottlingFactory>().Create(TestApp.TimerInterval);
        throttled.Raised += raised.Call;

        await TestApp.OnMainThread(() =>
        {
            for (var i = 0; i < 5; i++)
                throttled.RaiseIfNeeded();
        });

        await raised.WaitFor(1);
        Assert.Equal(0, await raised.CountAfter(TestApp.QuietWindow));
    }

    [Fact]
    public async Task Throttled_event_can_raise_the_first_request_at_once()
    {
        var raised = new CallCounter();
        using var throttled = TestApp.Resolve<IEventWithThrottlingFactory>().Create(TestApp.TimerInterval, raiseFirstTimeImmediately: true);
        throttled.Raised += raised.Call;

        // With raiseFirstTimeImmediately, the first request raises synchronously, so the count
        // read between the two calls is 1. The second request is raised later by the timer, which
        // brings the count to 2.
        var raisedAtOnce = await TestApp.OnMainThread(() =>
        {
            throttled.RaiseIfNeeded();
            var count = raised.Count;
            throttled.RaiseIfNeeded();
            return count;
        });

        Assert.Equal(1, raisedAtOnce);
        await raised.WaitFor(2);
    }

    /// <summary>
    /// Hands out the real main-thread timers and keeps the last one, so a test can watch it.
    /// </summary>
    private sealed class CapturingTimerFactory(IPowerConsumingMainThreadTimerFactory timerFactory) : IPowerConsumingMainThreadTimerFactory
    {
        public IPowerConsumingMainThreadTimer? Timer { get; private set; }

        /// <summary>
        /// Keeps each timer it creates, so the test can attach to the one the deferred event uses.
        /// </summary>
        public IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode) => Timer = timerFactory.Create(scheduleMode);

        /// <summary>
        /// Only the scheduleMode overload is expected in these tests; this overload throws.
        /// </summary>
        public IPowerConsumingMainThreadTimer Create(Action onTick, TimeSpan interval, bool started, TimerPriority priority, ScheduleMode scheduleMode) =>
            throw new NotSupportedException();
    }
}
