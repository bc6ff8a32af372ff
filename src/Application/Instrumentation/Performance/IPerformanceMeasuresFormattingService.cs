namespace Core.Tools.Application.Instrumentation.Performance;

/// <summary>
/// FormatBacktrace lists the measure, then each ancestor up to the root.
/// </summary>
public interface IPerformanceMeasuresFormattingService
{
    string BuildFullReportThreadSafe(PerformanceReportConfiguration configuration, double totalTimeInSeconds, IReadOnlyList<IPerformanceMeasure> measures);

    string FormatBacktrace(IPerformanceMeasure performanceMeasure);
}
