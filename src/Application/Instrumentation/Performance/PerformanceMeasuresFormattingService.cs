/*
 * Singleton that builds full reports by delegating to a fresh PerformanceLogBuilder on each call,
 * and formats a measure's ancestor chain as an indented backtrace. The report path shares no state
 * between calls. FormatBacktrace reuses one StringBuilder and one indent cache across calls, so
 * calls to it must not overlap.
 */
using System.Text;
using Core.Container;

namespace Core.Tools.Application.Instrumentation.Performance;

[Export(InstanceKind.Singleton, typeof(IPerformanceMeasuresFormattingService))]
public class PerformanceMeasuresFormattingService : IPerformanceMeasuresFormattingService
{
    readonly StringBuilder _backtraceStringBuilder;
    readonly IndentCache _backtraceIndentCache = new();

    public PerformanceMeasuresFormattingService()
    {
        _backtraceStringBuilder = new StringBuilder();
    }

    public string BuildFullReportThreadSafe(PerformanceReportConfiguration configuration, double totalTimeInSeconds, IReadOnlyList<IPerformanceMeasure> measures)
    {
        var performanceLogBuilder = new PerformanceLogBuilder(configuration, totalTimeInSeconds);
        return performanceLogBuilder.Build(measures);
    }

    public string FormatBacktrace(IPerformanceMeasure performanceMeasure)
    {
        // The builder is reused, so it must be cleared first or earlier backtraces would stay in
        // the result.
        _backtraceStringBuilder.Clear();
        _backtraceStringBuilder.AppendLine(performanceMeasure.Name);

        var parent = performanceMeasure.Parent;
        var depth = 1;
        while (parent != null)
        {
            // Example: measure "Load" under "Startup" under root "Thread: 1 (UI)" gives "Load",
            // then the depth-1 indent plus "∟Startup", then the depth-2 indent plus "∟Thread: 1
            // (UI)".
            _backtraceStringBuilder.AppendLine(_backtraceIndentCache.GetIndent(depth) + "∟" + parent.Name);
            parent = parent.Parent;
            depth++;
        }

        return _backtraceStringBuilder.ToString();
    }
}
