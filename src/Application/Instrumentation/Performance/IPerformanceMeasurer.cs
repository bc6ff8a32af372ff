/*
 * Contract for collecting nested timing measures per thread. Start begins the session, the Measure
 * overloads open scopes by name or wrap delegates, and the Stop methods end milestone measures or
 * the whole collection. Root measures are exposed for reporting.
 */
namespace Core.Tools.Application.Instrumentation.Performance;

public interface IPerformanceMeasurer
{
    double TotalMeasuredTimeInSeconds { get; }
    IReadOnlyList<IPerformanceMeasure> GetRootMeasures();

    void Start();
    IDisposable Measure(string name, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);
    void Measure(Action action, string? name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);
    void Measure<T>(Action<T> action, T parameter, string? name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);
    T Measure<T>(Func<T> func, string? name = null, PerformanceEventLevel level = PerformanceEventLevel.Info, PerformanceEventKind kind = PerformanceEventKind.Unspecified);

    void StopWindowShown();
    void StopActivated();
    void StopToCollectMeasuring();
    void RemoveCurrentMeasure(IPerformanceMeasure measure);
    /// <summary>
    /// Returns whether a measure with that name was found among the calling thread's open measures
    /// and stopped.
    /// </summary>
    bool StopCurrentWithName(string name);
}
