/*
 * Starts named platform trace sections and returns a nullable disposable. The LogStart and LogEnd
 * flags combine to give the value 3.
 */
namespace Core.Tools.Performance;

public interface IPlatformSpecificSystemTrace
{
    bool IsAvailable { get; }
    IDisposable? Start(string sectionName, SystemTraceLoggingMode loggingMode);
}

[Flags]
public enum SystemTraceLoggingMode
{
    None = 0,
    LogStart = 1 << 0,
    LogEnd = 1 << 1
}
