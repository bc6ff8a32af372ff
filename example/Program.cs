// What an app's start does with Core.Tools, then a few of its jobs.
using AppStubs;
using Core.Tools;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.DeferredEvent;
using Core.Tools.Timers.PowerConsumingTimer;
using StrongInject;

var container = new AppContainer();
TestTools.Initialize(false);
// The resolved object is dropped; the jobs below reach the dispatchers through
// InfrastructureServices' static properties instead.
container.Resolve<InfrastructureServices>();
// The null-forgiving operator only silences the compiler warning; an executor that reports no
// thread id would still make .Value throw InvalidOperationException here.
MainThreadAssert.Initialize(new CheckThreadStrategy(container.MainThreadExecutor.ThreadId!.Value));
UIThreadAssert.Initialize(new CheckThreadStrategy(container.UIThreadExecutor.ThreadId!.Value));
StartupPerformanceService.InitializeIfNeeded(new PerformanceMeasurer(container.SentryWrapperService));
TimeFromStartService.Instance.Start();

var measurer = StartupPerformanceService.Instance;
measurer.Start();

// Everything inside this block is timed as one Important measure, which ends when the using scope
// closes.
using (measurer.Measure("Example jobs", PerformanceEventLevel.Important))
{
    // ExecuteAsync hands back the lambda's result, so the two printed ids show which thread each
    // dispatcher ran its lambda on.
    var mainThreadId = await InfrastructureServices.MainThreadDispatcher.ExecuteAsync(
        () => Environment.CurrentManagedThreadId, "Main thread id", DispatcherPriority.Middle, CancellationToken.None);
    var uiThreadId = await InfrastructureServices.UIThreadDispatcher.ExecuteAsync(
        () => Environment.CurrentManagedThreadId, "UI thread id", DispatcherPriority.Middle, CancellationToken.None);
    Console.WriteLine($"Ran on the main thread {mainThreadId} and on the UI thread {uiThreadId}");

    var ticks = 0;
    var threeTicks = new TaskCompletionSource();
    using var timer = container.Resolve<IPowerConsumingMainThreadTimerFactory>().Value.Create(() =>
    {
        Console.WriteLine($"Timer tick {++ticks} on thread {Environment.CurrentManagedThreadId}");
        // ticks only grows, so SetResult runs once even if a fourth tick comes before Stop; a
        // second SetResult would throw.
        if (ticks == 3)
            threeTicks.SetResult();
    }, TimeSpan.FromMilliseconds(50), started: true);
    await threeTicks.Task;
    timer.Stop();

    var raised = 0;
    using var deferredEvent = container.Resolve<IDeferredEventsFactory>().Value.Create(TimeSpan.FromMilliseconds(50));
    deferredEvent.Raised += () => raised++;
    await InfrastructureServices.MainThreadDispatcher.ExecuteAsync(() =>
    {
        for (var i = 0; i < 5; i++)
            deferredEvent.RaiseIfNeeded();
    }, "Request the deferred event", DispatcherPriority.Middle, CancellationToken.None);
    // 500 ms is ten times the 50 ms delay, which leaves the deferred raise time to happen before
    // the count is read.
    await Task.Delay(500);
    Console.WriteLine($"Deferred event requested 5 times, raised {raised} time(s)");
}

measurer.StopWindowShown();
measurer.StopActivated();
measurer.StopToCollectMeasuring();
var formattingService = container.Resolve<IPerformanceMeasuresFormattingService>().Value;
// The report is built after the three stop calls, from the total measured time and the root
// measures.
Console.WriteLine(formattingService.BuildFullReportThreadSafe(PerformanceReportConfiguration.Default, measurer.TotalMeasuredTimeInSeconds, measurer.GetRootMeasures()));
