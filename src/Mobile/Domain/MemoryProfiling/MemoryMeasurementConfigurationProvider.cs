/*
 * Holds one process-wide flag that MemoryMonitorService reads on each Add and Remove call.
 */
namespace Mobile.Domain.MemoryProfiling;

public class MemoryMeasurementConfigurationProvider
{
    public readonly static MemoryMeasurementConfigurationProvider Instance = new MemoryMeasurementConfigurationProvider();

    private MemoryMeasurementConfigurationProvider()
    {
    }

    public bool IsEnabled { get; set; }
}
