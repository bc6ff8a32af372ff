namespace Core.Tools.Application.Instrumentation.Performance;

/// <summary>
/// Turns measures into text reports. FormatBacktrace lists the measure, then each ancestor up to
/// the root.
/// </summary>
public interface IPerformanceMeasuresFormattingService
{
    /// <summary>
    /// The "ThreadSafe" suffix means this may be called while measures are still being added from
    /// other threads.
    /// </summary>
    string BuildFullReportThreadSafe(PerformanceReportConfiguration configuration, double totalTimeInSeconds, IReadOnlyList<IPerformanceMeasure> measures);

    /// <summary>
    /// Lists the chain of a measure and its ancestors.
    /// </summary>
    string FormatBacktrace(IPerformanceMeasure performanceMeasure);
}
