/*
 * Immutable thresholds for building a report: a minimum duration for each of the trace, info and
 * important event levels, plus a maximum collapsed time.
 */
namespace Core.Tools.Application.Instrumentation.Performance;

public readonly struct PerformanceReportConfiguration
{
    /// <summary>
    /// The default minimums fall as the levels rise: 0.01 for trace, 0.005 for info and 0.002 for
    /// important, with 0.02 as the collapsed-time cap.
    /// </summary>
    public static readonly PerformanceReportConfiguration Default = new(
        traceEventMinDuration: 0.01,
        infoEventMinDuration: 0.005,
        importantEventMinDuration: 0.002,
        maxCollapsedTime: 0.02
    );
    
    public double TraceEventMinDuration { get; }
    public double InfoEventMinDuration { get; }
    public double ImportantEventMinDuration { get; }
    public double MaxCollapsedTime { get; }

    public PerformanceReportConfiguration(double traceEventMinDuration, double infoEventMinDuration, double importantEventMinDuration, double maxCollapsedTime)
    {
        TraceEventMinDuration = traceEventMinDuration;
        InfoEventMinDuration = infoEventMinDuration;
        ImportantEventMinDuration = importantEventMinDuration;
        MaxCollapsedTime = maxCollapsedTime;
    }
}
