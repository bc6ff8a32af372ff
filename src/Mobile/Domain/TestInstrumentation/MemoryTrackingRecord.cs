/*
 * Registers each instance with the monitor on construction and triggers a sweep from its
 * finalizer.
 */
using Mobile.Domain.MemoryProfiling;

namespace Mobile.Domain.TestInstrumentation;

public record MemoryTrackingRecord
{
    protected MemoryTrackingRecord()
    {
        MemoryMonitorService.Add(this);
    }

    ~MemoryTrackingRecord()
    {
        MemoryMonitorService.Remove();
    }
}
