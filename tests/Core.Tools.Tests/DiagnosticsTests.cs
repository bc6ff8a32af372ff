/*
 * Exercises the performance measurer, the system trace and the memory tracking services through
 * their static entry points. The two measurer tests build measure trees with Start, nested Measure
 * scopes and the three Stop calls, format them with the resolved formatting service, and match the
 * report text with regexes. The trace test captures console output around SystemTrace.Initialize.
 * The memory test plugs a list-backed leak strategy into MemoryLeakHelper and counts tracked
 * objects before and after a forced collection, switching recording off again in finally.
 */
using System.Runtime.CompilerServices;
using Core.Tools.Application.Instrumentation.Performance;
using Core.Tools.Performance;
using Core.Tools.Utils;
using Mobile.Domain.MemoryProfiling;
using Mobile.Domain.TestInstrumentation;

namespace Core.Tools.Tests;

public class DiagnosticsTests
{
    [Fact]
    public void Startup_measurer_reports_nested_measures_per_thread()
    {
        var measurer = new PerformanceMeasurer(TestApp.Container.SentryWrapperService);
        // The test expects the first measurer passed to InitializeIfNeeded to stay in place, so
        // the dummy passed next is ignored; Assert.Same below checks this.
        StartupPerformanceService.InitializeIfNeeded(measurer);
        StartupPerformanceService.InitializeIfNeeded(new DummyPerformanceMeasurer());
        TimeFromStartService.Instance.Start();
        var instance = StartupPerformanceService.Instance;
        IPerformanceMeasure inner;

        instance.Start();
        // Inner is logged as Critical inside Outer. Outer's own level stays Info, which the last
        // assertion reads through inner.Parent.
        using (instance.Measure("Outer"))
        {
            using var measure = instance.Measure("Inner", PerformanceEventLevel.Critical);
            inner = (IPerformanceMeasure)measure;
            Thread.Sleep(20);
        }
        // A measure taken on another thread becomes a separate root, which is why two root
        // measures are expected.
        var otherThread = new Thread(() => instance.Measure(() => Thread.Sleep(20), "Elsewhere"));
        otherThread.Start();
        otherThread.Join();
        // The backtrace asserted below lists Window is shown, then Application activated, then the
        // thread root above Outer. So these stops place parents above the measures taken so far.
        instance.StopWindowShown();
        instance.StopActivated();
        instance.StopToCollectMeasuring();
        var formattingService = TestApp.Resolve<IPerformanceMeasuresFormattingService>();
        var report = formattingService.BuildFullReportThreadSafe(PerformanceReportConfiguration.Default, instance.TotalMeasuredTimeInSeconds, instance.GetRootMeasures());

        Assert.Same(measurer, instance);
        Assert.Equal(2, instance.GetRootMeasures().Count);
        // Outer is shown twelve spaces in and labelled Critical because of its Critical child.
        // Elsewhere, on its own thread, sits four spaces in at Info.
        Assert.Matches(@"\n {12}Critical\(\):0\.\d{3}\(\d+(\.\d+)?%\) - Outer \[\d+ - \d+\]", report);
        Assert.Matches(@"\n {4}Info\(\):0\.\d{3}\(\d+(\.\d+)?%\) - Elsewhere ", report);
        Assert.StartsWith(string.Join(Environment.NewLine, "Inner", "    ∟Outer", "        ∟Window is shown", "            ∟Application activated", "                ∟Thread: "),
                          formattingService.FormatBacktrace(inner));
        Assert.Equal(PerformanceEventLevel.Info, inner.Parent!.OwnLevel);
    }

    [Fact]
    public void Report_collapses_short_children_and_always_shows_critical_ones()
    {
        var measurer = new PerformanceMeasurer(TestApp.Container.SentryWrapperService);
        // This measure is taken before Start, so it never reaches the report.
        using (measurer.Measure("Before start"))
        {
        }
        measurer.Start();
        using (measurer.Measure("Parent", PerformanceEventLevel.Important))
        {
            for (var i = 0; i < 3; i++)
                measurer.Measure(() => Thread.Sleep(10), "Short");
            using (measurer.Measure("Critical", PerformanceEventLevel.Critical))
            {
            }
            using (measurer.Measure("Open", PerformanceEventLevel.Trace))
            {
                // StopCurrentWithName closes the open measure with a matching name and returns
                // false when none matches. The using then disposes a measure that is already
                // stopped.
                Assert.True(measurer.StopCurrentWithName("Open"));
                Assert.False(measurer.StopCurrentWithName("Missing"));
            }
        }
        measurer.StopWindowShown();
        measurer.StopActivated();
        measurer.StopToCollectMeasuring();
        // Info needs 1 s and Trace needs 5 ms. The three 10 ms Short children and the near-zero
        // Open child fall below these, so they fold into one line with count 4 and about 0.03 s.
        // Critical is kept even at 0.000, and the Important Parent is labelled Critical.
        var configuration = new PerformanceReportConfiguration(traceEventMinDuration: 0.005, infoEventMinDuration: 1, importantEventMinDuration: 0.002, maxCollapsedTime: 10);
        var report = TestApp.Resolve<IPerformanceMeasuresFormattingService>().BuildFullReportThreadSafe(configuration, 0, measurer.GetRootMeasures());

        // Once StopToCollectMeasuring has run, Measure hands back the shared dummy instead of
        // recording.
        Assert.Same(DummyPerformanceMeasure.Instance, measurer.Measure("After stop"));
        Assert.DoesNotContain("Before start", report);
        Assert.DoesNotContain("Short", report);
        Assert.Matches(@"Critical\(\):0\.\d{3} - Parent \[", report);
        Assert.Matches(@"Critical\(\):0\.000 - Critical \[", report);
        Assert.Matches(@"\.\.\. other child measures\(count: 4\) - 0\.0[3-9]\d", report);
    }

    [Fact]
    public void System_trace_writes_sections_once_a_tracer_is_given()
    {
        // The capture must exist before tracing starts, so that lines written to Console.Out land
        // in it.
        using var console = new ConsoleCapture();
        // No tracer is set yet, so this section writes nothing; the filter on before confirms it.
        using (SystemTrace.Measure("before"))
        {
        }
        SystemTrace.Initialize(TestApp.Container.PlatformSpecificSystemTrace);
        try
        {
            using (SystemTrace.Measure("section"))
            {
            }
            // With LogEnd only the end line is written, and the name is used as given, without the
            // caller prefix.
            using (SystemTrace.MeasureWithoutCallerNameAndPath("bare", SystemTraceLoggingMode.LogEnd))
            {
            }
        }
        finally
        {
            // Clears the static tracer so later tests start without one.
            SystemTrace.Initialize(null!);
        }

        // Measure prefixes the section name with the calling class and member names.
        var section = $"{nameof(DiagnosticsTests)}.{nameof(System_trace_writes_sections_once_a_tracer_is_given)}.section";
        Assert.Equal(new[] { $"Start: {section}", $"End: {section}", "End: bare" },
                     console.Lines.Where(line => line.Contains("|SystemTrace|")).Select(line => line.Split("|SystemTrace|")[1])
                            .Where(text => text.Contains("before") || text.Contains("section") || text.Contains("bare")));
    }

    [Fact]
    public void Tracking_objects_are_counted_while_alive_and_swept_once_collected()
    {
        var leaks = new List<object>();
        // Leaks go into the local list so the test can see them and remove them again.
        MemoryLeakHelper.Initialize(new ListLeakStrategy(leaks));
        MemoryMeasurementConfigurationProvider.Instance.IsEnabled = true;
        MemoryMonitorService.Initialize(TestApp.Container.MemoryStatusService);
        // The counters are reset before recording so allocations from earlier tests are not
        // counted.
        MemoryTrafficService.Reset();
        MemoryTrafficService.StartRecording();
        try
        {
            var alive = new TrackedObject();
            MemoryLeakHelper.CreateLeak(alive);
            // alive stays referenced by this local and by the leak list, while the two records
            // from AllocateGarbage become unreachable once it returns.
            AllocateGarbage();
            var snapshot = MemoryMonitorService.GetCurrentSnapshot();

            // Before any collection, both records still count as alive.
            Assert.Equal(2, snapshot.TypeSummaries.Single(summary => summary.Type == typeof(TrackedRecord)).Count);
            Assert.NotEmpty(snapshot.TypeSummaries.Single(summary => summary.Type == typeof(TrackedObject)).StackTraces);
            Assert.True(snapshot.ManagedUsedMemoryInMegabytes > 0 && snapshot.TotalUsedMemoryInMegabytes >= snapshot.ManagedUsedMemoryInMegabytes);

            // A full collection plus waiting for finalizers lets the tracking see the dead
            // records: they leave the snapshot and count as two collections.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            Assert.DoesNotContain(MemoryMonitorService.GetCurrentSnapshot().TypeSummaries, summary => summary.Type == typeof(TrackedRecord));
            Assert.Equal(2, MemoryTrafficService.Allocations[typeof(TrackedRecord)].GetTotalCollections());
            Assert.Equal(1, MemoryTrafficService.Allocations[typeof(TrackedObject)].GetTotalAllocations());
            Assert.Same(alive, leaks.Single());
            MemoryLeakHelper.Dispose(alive);
            Assert.Empty(leaks);
        }
        finally
        {
            MemoryTrafficService.StopRecording();
            MemoryMeasurementConfigurationProvider.Instance.IsEnabled = false;
        }
    }

    /// <summary>
    /// NoInlining keeps the two records inside this frame, so no local in the test method still
    /// refers to them when GC.Collect runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void AllocateGarbage()
    {
        _ = new TrackedRecord();
        _ = new TrackedRecord();
    }

    private sealed class TrackedObject : MemoryTrackingObject;

    private sealed record TrackedRecord : MemoryTrackingRecord;

    /// <summary>
    /// Keeps leaks in a list owned by the caller: CreateLeak adds the object and Dispose removes
    /// it.
    /// </summary>
    private sealed class ListLeakStrategy(List<object> leaks) : IMemoryLeakStrategy
    {
        public void CreateLeak(object o) => leaks.Add(o);

        public void Dispose(object o) => leaks.Remove(o);
    }
}
