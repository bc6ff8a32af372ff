/*
 * Describes one node in a tree of timed measurements. Each measure links to a shared root and an
 * optional parent, gathers child measures through AddInnerMeasure, may carry a Sentry span, and
 * records its start and finish times. Stop ends the measurement, and DisposableAccessor gives a
 * disposable handle to it. LevelWithChildren is settable apart from OwnLevel.
 */
using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance;

public interface IPerformanceMeasure
{
    IRootPerformanceMeasure RootMeasure { get; }
    IPerformanceMeasure? Parent { get; }
    ISentrySpanWrapper? SentrySpan { get; }
    string Name { get; }
    IReadOnlyCollection<IPerformanceMeasure> InnerMeasures { get; }
    double TotalElapsedSeconds { get; }
    double? TotalTimePercentage { get; set; }
    long StartTime { get; }
    long FinishTime { get; }
    PerformanceEventLevel OwnLevel { get; }
    PerformanceEventLevel LevelWithChildren { get; set; }
    PerformanceEventKind Kind { get; }
    bool IsActive { get; }
    IDisposable DisposableAccessor { get; }

    void AddInnerMeasure(IPerformanceMeasure measure);

    void Stop();
}
