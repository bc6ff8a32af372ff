/*
 * Process-wide holder for one performance measurer. The first InitializeIfNeeded call wins and
 * later calls are ignored, and reading Instance before any initialization throws
 * InvalidOperationException. The private constructor prevents instances.
 */
namespace Core.Tools.Application.Instrumentation.Performance;

public class StartupPerformanceService
{
    StartupPerformanceService()
    {
    }
    
    public static IPerformanceMeasurer Instance
    {
        get
        {
            if (_instance == null)
            {
                throw new InvalidOperationException($"{nameof(StartupPerformanceService)} is not initialized");
            }
            return _instance;
        }
    }

    static IPerformanceMeasurer? _instance;

    public static void InitializeIfNeeded(IPerformanceMeasurer instance)
    {
        if (_instance == null)
        {
            _instance = instance;
        }
    }
}
