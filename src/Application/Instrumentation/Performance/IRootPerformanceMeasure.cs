using Core.Tools.Application.Instrumentation.Log.Sentry;

namespace Core.Tools.Application.Instrumentation.Performance;

/// <summary>
/// Identifies the thread whose measures sit under this root.
/// </summary>
public interface IRootPerformanceMeasure : IPerformanceMeasure
{
    string ThreadName { get; }
    int ThreadId { get; }
}
