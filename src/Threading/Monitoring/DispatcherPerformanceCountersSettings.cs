/*
 * Holds a static switch for dispatcher performance counters, fixed off.
 */
namespace Core.Tools.Threading.Monitoring;

public class DispatcherPerformanceCountersSettings
{
    public static readonly bool IsEnabled = false;
}
