/*
 * Severity levels for performance events, valued 0 to 3 in order from Trace to Critical.
 */
namespace Core.Tools.Application.Instrumentation.Performance;

public enum PerformanceEventLevel
{
    Trace,
    Info,
    Important,
    Critical
}
