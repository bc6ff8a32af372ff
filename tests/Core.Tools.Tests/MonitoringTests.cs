/*
 * Checks the dispatcher monitors: the events log counter writes dispatcher statistics on a timer
 * and stops that timer when disposed, and the background monitor logs main-thread work only while
 * the app is inactive. The ApplicationState of the shared container is put back to active in a
 * finally block.
 */
using Core.Tools.States;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Threading.Monitoring;
using Core.Tools.Timers;
using Core.Tools.Timers.ActiveStateMainThreadTimer;

namespace Core.Tools.Tests;

public class MonitoringTests
{
    [Fact]
    public async Task Log_counter_logs_the_dispatcher_statistics()
    {
        using var console = new ConsoleCapture();
        using var counter = TestApp.Resolve<MainThreadDispatcherEventsLogCounter>();
        await TestApp.OnMainThread(() => { });

        // The statistics come from the counter's timer, so the line is awaited for up to 15
        // seconds instead of being read at once.
        var line = await console.WaitForLine("MobileMainThreadDispatcher statistics.", TimeSpan.FromSeconds(15));

        Assert.Contains("Scheduled: ", line);
        Assert.Contains("|Info|ThreadDispatcherEventsLogCounter|", line);
    }

    [Fact]
    public void Disposing_a_log_counter_disposes_its_timer()
    {
        var timerFactory = new CapturingTimerFactory(TestApp.Resolve<IActiveStateMainThreadTimerFactory>());
        var counter = new UIThreadDispatcherEventsLogCounter(timerFactory, TestApp.Resolve<IUIThreadDispatcherEvents>());
        // Building the counter creates its timer through the factory and starts it, which the
        // captured reference shows.
        Assert.True(timerFactory.Timer!.IsStarted);

        counter.Dispose();

        Assert.False(timerFactory.Timer.IsStarted);
    }

    [Fact]
    public async Task Background_monitor_logs_main_thread_work_while_the_app_is_inactive()
    {
        using var console = new ConsoleCapture();
        using var monitor = TestApp.Resolve<MobileThreadDispatcherBackgroundActivityMonitor>();
        try
        {
            await TestApp.OnMainThread(() => { });
            Assert.DoesNotContain(console.Lines, line => line.Contains("Background activity"));

            // Only after deactivation does a main-thread dispatch produce the Debug "Background
            // activity" line.
            TestApp.Container.ApplicationState.Deactivate();
            await TestApp.OnMainThread(() => { });

            Assert.Contains(console.Lines, line => line.Contains($"|Debug|{nameof(MobileThreadDispatcherBackgroundActivityMonitor)}|Background activity"));
        }
        finally
        {
            TestApp.Container.ApplicationState.Activate();
        }
    }

    /// <summary>
    /// Hands out the real active-state timers and keeps the last one, so a test can watch it.
    /// </summary>
    private sealed class CapturingTimerFactory(IActiveStateMainThreadTimerFactory timerFactory) : IActiveStateMainThreadTimerFactory
    {
        public IActiveStateMainThreadTimer? Timer { get; private set; }

        /// <summary>
        /// The assignment returns the created timer, so the caller gets the real one while Timer
        /// keeps the latest.
        /// </summary>
        public IActiveStateMainThreadTimer Create(ScheduleMode scheduleMode) => Timer = timerFactory.Create(scheduleMode);
    }
}
