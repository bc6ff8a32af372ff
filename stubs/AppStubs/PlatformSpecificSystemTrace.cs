// Stand-in for the platform's tracer: it writes each section's start and end through the
// library's logger.
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Disposables;
using Core.Tools.Performance;

namespace AppStubs;

public sealed class PlatformSpecificSystemTrace : IPlatformSpecificSystemTrace
{
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger("SystemTrace");

    public bool IsAvailable => true;

    public IDisposable? Start(string sectionName, SystemTraceLoggingMode loggingMode)
    {
        if (loggingMode.HasFlag(SystemTraceLoggingMode.LogStart))
            _logger.Info($"Start: {sectionName}");

        return new RelayDisposable(() =>
        {
            if (loggingMode.HasFlag(SystemTraceLoggingMode.LogEnd))
                _logger.Info($"End: {sectionName}");
        });
    }
}
