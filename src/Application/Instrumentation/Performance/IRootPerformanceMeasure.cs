namespace Core.Tools.Application.Instrumentation.Performance;

/// <summary>
/// A top-level measure that also records the thread it was started on. Identifies the thread whose
/// measures sit under this root.
/// </summary>
public interface IRootPerformanceMeasure : IPerformanceMeasure
{
    string ThreadName { get; }
    /// <summary>
    /// Both the id and the name are kept, because the name may be one of the short ThreadNames tags
    /// shared by many threads.
    /// </summary>
    int ThreadId { get; }
}
