/*
 * Checks the dispatcher timers: they tick on the main or UI thread until stopped or disposed, only
 * the waiting schedule mode holds back while a tick is pending, priorities map to dispatcher
 * priorities, intervals are range-checked, active-state timers stay quiet while the app is
 * inactive, and disposing a container stops its factories' timers. Ticks are counted with
 * CallCounter, whose ThreadIds are compared to the executors' thread ids.
 */
using AppStubs;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers;
using Core.Tools.Timers.ActiveStateMainThreadTimer;
using Core.Tools.Timers.PowerConsumingTimer;
using Core.Tools.Timers.UIThreadTimer;
using StrongInject;

namespace Core.Tools.Tests;

public class TimerTests
{
    [Fact]
    public async Task Dispatcher_timers_tick_on_their_thread_until_stopped()
    {
        var main = new CallCounter();
        var ui = new CallCounter();
        var powerConsumingUI = new CallCounter();
        using var mainTimer = TestApp.Resolve<IPowerConsumingMainThreadTimerFactory>().Create(main.Call, TestApp.TimerInterval, started: true);
        using var uiTimer = TestApp.Resolve<IUIThreadTimerFactory>().CreateUIThreadTimer(ui.Call, TestApp.TimerInterval, started: true);
        using var powerConsumingUITimer = TestApp.Resolve<IPowerConsumingUIThreadTimerFactory>().Create(powerConsumingUI.Call, TestApp.TimerInterval, started: true);

        await Task.WhenAll(main.WaitFor(3), ui.WaitFor(3), powerConsumingUI.WaitFor(3));
        // The main timer is stopped and the UI timer disposed, so both ways of ending ticks are
        // checked; the power-consuming UI timer runs until the using scope ends.
        mainTimer.Stop();
        uiTimer.Dispose();

        Assert.All(main.ThreadIds, id => Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, id));
        Assert.All(ui.ThreadIds.Concat(powerConsumingUI.ThreadIds), id => Assert.Equal(TestApp.Container.UIThreadExecutor.ThreadId, id));
        Assert.False(mainTimer.IsStarted);
        Assert.Equal(0, await main.CountAfter(TestApp.QuietWindow));
        Assert.Equal(0, await ui.CountAfter(TestApp.QuietWindow));
    }

    [Theory]
    [InlineData(ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks, true)]
    [InlineData(ScheduleMode.DoNotWaitForHandlerCompletion, false)]
    public async Task Only_the_waiting_mode_pauses_while_a_tick_is_pending(ScheduleMode scheduleMode, bool onePendingTick)
    {
        var scheduledLow = 0;
        Action<DispatcherPriority> onScheduled = priority =>
        {
            if (priority == DispatcherPriority.Low)
                Interlocked.Increment(ref scheduledLow);
        };
        using var started = new ManualResetEventSlim();
        using var gate = new ManualResetEventSlim();
        // The blocker holds the main thread until the gate is set, so no Low-priority tick can run
        // and every scheduled one stays pending.
        var blocker = TestApp.OnMainThread(() => { started.Set(); gate.Wait(); });
        // Waiting until the blocker runs ensures the timer starts with the main thread already
        // busy.
        started.Wait(TestApp.Timeout);
        var events = TestApp.Resolve<IMainThreadDispatcherEvents>();
        events.Scheduled += onScheduled;
        try
        {
            using var timer = TestApp.Resolve<IPowerConsumingMainThreadTimerFactory>().Create(() => { }, TestApp.TimerInterval, true, TimerPriority.Low, scheduleMode);
            await Task.Delay(TestApp.QuietWindow);
            // Waiting mode schedules exactly one Low-priority tick and then pauses; the other mode
            // keeps scheduling, so its count passes 1 within the quiet window.
            Assert.Equal(onePendingTick, Volatile.Read(ref scheduledLow) == 1);
            Assert.True(Volatile.Read(ref scheduledLow) >= 1);
        }
        finally
        {
            events.Scheduled -= onScheduled;
            // The handler is removed before the gate opens, so ticks scheduled afterwards are not
            // counted.
            gate.Set();
            await blocker;
        }
    }

    [Fact]
    public void Timer_priorities_map_to_dispatcher_priorities_and_intervals_are_bounded()
    {
        // Normal maps to Middle, while High and Low keep their names.
        Assert.Equal(DispatcherPriority.Middle, TimerPriority.Normal.ToDispatcherPriority());
        Assert.Equal(DispatcherPriority.High, TimerPriority.High.ToDispatcherPriority());
        Assert.Equal(DispatcherPriority.Low, TimerPriority.Low.ToDispatcherPriority());

        using var timer = TestApp.Resolve<IUIThreadTimerFactory>().Create();
        // Exactly -1 ms is accepted, while -2 ms and uint.MaxValue ms are out of range.
        timer.Interval = TimeSpan.FromMilliseconds(-1);
        Assert.Throws<ArgumentOutOfRangeException>(() => timer.Interval = TimeSpan.FromMilliseconds(-2));
        Assert.Throws<ArgumentOutOfRangeException>(() => timer.Interval = TimeSpan.FromMilliseconds(uint.MaxValue));
    }

    [Fact]
    public async Task Active_state_timer_does_not_tick_while_the_app_is_inactive()
    {
        var applicationState = TestApp.Container.ApplicationState;
        var ticks = new CallCounter();
        using var timer = TestApp.Resolve<IActiveStateMainThreadTimerFactory>().CreateActiveStateMainThreadTimer(ticks.Call, TestApp.TimerInterval, started: true);
        try
        {
            await ticks.WaitFor(1);
            Assert.Equal(TestApp.Container.MainThreadExecutor.ThreadId, ticks.ThreadIds[0]);

            // While the app is inactive, no ticks arrive, yet the timer still reports that it is
            // started.
            applicationState.Deactivate();
            Assert.Equal(0, await ticks.CountAfter(TestApp.QuietWindow));
            Assert.True(timer.IsStarted);

            applicationState.Activate();
            await ticks.WaitFor(ticks.Count + 1);

            // A stopped timer stays silent even after a deactivate and activate cycle.
            timer.Stop();
            applicationState.Deactivate();
            applicationState.Activate();
            Assert.Equal(0, await ticks.CountAfter(TestApp.QuietWindow));
        }
        finally
        {
            // The container's ApplicationState is shared, so it is left active for the other
            // tests.
            applicationState.Activate();
        }
    }

    [Fact]
    public async Task Disposing_the_container_stops_the_timers_of_its_factories()
    {
        var ticks = new CallCounter();
        // A separate container with its own factories, so disposing it leaves TestApp's container
        // running.
        var container = new AppContainer();
        var timer = container.Resolve<IPowerConsumingMainThreadTimerFactory>().Value.Create(ticks.Call, TestApp.TimerInterval, started: true);
        await ticks.WaitFor(1);

        container.Dispose();

        Assert.False(timer.IsStarted);
        Assert.Equal(0, await ticks.CountAfter(TestApp.QuietWindow));
    }
}
