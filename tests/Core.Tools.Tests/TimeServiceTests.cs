/*
 * Checks the time services: a one-shot threading timer, the stopwatch, the tick providers, sleep,
 * time-zone lookup, a periodic timer's Change calls and completion-source waits with a timeout.
 */
using Core.Tools.Threading;
using Core.Tools.Time;
using Core.Tools.Time.Ticks;
using Core.Tools.TimeoutHelpers;

namespace Core.Tools.Tests;

public class TimeServiceTests
{
    [Fact]
    public async Task Time_services_measure_wait_tick_and_find_time_zones()
    {
        var fired = new CallCounter();
        // With only a due time of 10 ms, the timer fires once; the final quiet-window check sees
        // no second call.
        using var timer = TestApp.Resolve<ITimerFactory>().CreateThreadingTimer(fired.Call, 10);
        var stopwatch = TestApp.Resolve<IStopwatchFactory>().Create();
        var longTicks = TestApp.Resolve<ILongTickProvider>().MillisecondsCount;
        var intTicks = TestApp.Resolve<IIntTickProvider>().MillisecondsCount;

        stopwatch.Start();
        TestApp.Resolve<IThreadSleepService>().Wait(30);
        stopwatch.Stop();
        await fired.WaitFor(1);

        Assert.False(stopwatch.IsStarted);
        Assert.True(stopwatch.Elapsed >= TimeSpan.FromMilliseconds(30));
        Assert.True(TestApp.Resolve<ILongTickProvider>().MillisecondsCount - longTicks >= 20);
        // unchecked keeps the int difference right across wraparound: going from int.MaxValue - 5
        // to int.MinValue + 24 gives 30.
        Assert.True(unchecked(TestApp.Resolve<IIntTickProvider>().MillisecondsCount - intTicks) >= 20);
        Assert.Equal(TimeSpan.Zero, TestApp.Resolve<ITimeZoneService>().GetTimeZoneInfoById("UTC").BaseUtcOffset);
        Assert.Contains(TestApp.Resolve<ITimeZoneService>().GetSystemTimeZones(), zone => zone.Id == "Europe/London");
        Assert.Equal(0, await fired.CountAfter(TestApp.QuietWindow));
    }

    [Fact]
    public async Task Threading_timer_keeps_its_period_on_Change_and_stops_on_ChangeToInfinite()
    {
        var fired = new CallCounter();
        // A due time of Infinite keeps the timer from firing, even though a 10 ms period is set.
        using var timer = TestApp.Resolve<ITimerFactory>().CreateThreadingTimer(fired.Call, Timeout.Infinite, 10);
        Assert.Equal(0, await fired.CountAfter(TestApp.QuietWindow));

        // Change with a due time of 0 starts the timer at once and keeps the 10 ms period, so it
        // fires repeatedly.
        timer.Change(0);
        await fired.WaitFor(3);
        timer.ChangeToInfinite();
        // A short pause lets a callback already under way finish before counting starts.
        await Task.Delay(20);

        Assert.Equal(0, await fired.CountAfter(TestApp.QuietWindow));
    }

    [Fact]
    public async Task Waiting_for_a_completion_source_gives_false_when_the_timeout_passes_first()
    {
        var service = TestApp.Resolve<ITaskCompletionSourceService>();
        var pending = service.CreateSource<int>();
        var completed = service.CreateSource<int>();

        Assert.True(service.TrySetResultForSource(completed, 1));
        // A source takes only its first result.
        Assert.False(service.TrySetResultForSource(completed, 2));
        Assert.False(await service.WaitForTaskCompletionSourceWithTimeout(pending, TimeSpan.FromMilliseconds(20), Cancellation.PublicCancellationToken.None));
        Assert.True(await service.WaitForTaskCompletionSourceWithTimeout(completed, TestApp.Timeout, Cancellation.PublicCancellationToken.None));
        Assert.Equal(1, await completed.Task);
    }
}
