/*
 * Records one tracked object through a weak reference, so tracking does not keep it alive, along
 * with its type and, when enabled, the stack trace at creation.
 */
namespace Mobile.Domain.MemoryProfiling;

public class MemoryTrackingObjectInfo
{
    public MemoryTrackingObjectInfo(object o)
    {
        StackTrace = string.Empty;
        Reference = new WeakReference(o);
        TargetType = o.GetType();

        // Without capture the trace stays empty, which GetTypeSummaries filters out and
        // MemoryTrafficService uses as a key as is.
        if (MemoryMonitorService.CaptureStackTraces)
        {
            StackTrace = Environment.StackTrace;
        }
    }

    public WeakReference Reference { get; }

    public string StackTrace { get; }

    public bool IsAlive => Reference.IsAlive;

    public Type TargetType { get; }

    /// <summary>
    /// Finds the monitor's file name in the trace, then returns everything from the next "at" after
    /// it, so a trace containing "MemoryMonitorService.cs" followed by "at Caller()" starts at "at
    /// Caller()". With either search failing, the input comes back unchanged.
    /// </summary>
    public static string StripOwnStackTrace(string sourceStackTrace)
    {
        const string ownFileName = "MemoryMonitorService.cs";
        var fileNameIndex = sourceStackTrace.IndexOf(ownFileName);
        if (fileNameIndex < 0)
        {
            return sourceStackTrace;
        }

        var nextLineIndex = sourceStackTrace.IndexOf("at", fileNameIndex);
        if (nextLineIndex < 0)
        {
            return sourceStackTrace;
        }

        return sourceStackTrace.Substring(nextLineIndex);
    }
}
