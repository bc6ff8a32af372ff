namespace Core.Tools.Application.Instrumentation.Performance;

/// <summary>
/// Measures call back here to leave the thread stack and to end collection.
/// </summary>
public interface IPerformanceMeasurer
{
    void StopToCollectMeasuring();
    void RemoveCurrentMeasure(IPerformanceMeasure measure);
    bool StopCurrentWithName(string name);
    IReadOnlyList<IPerformanceMeasure> GetRootMeasures();
}
