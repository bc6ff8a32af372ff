/*
 * Registers each instance with the monitor on construction and triggers a sweep from its
 * finalizer.
 */
using Mobile.Domain.MemoryProfiling;

namespace Mobile.Domain.TestInstrumentation;

public class MemoryTrackingObject
{
    protected MemoryTrackingObject()
    {
        MemoryMonitorService.Add(this);
    }

    ~MemoryTrackingObject()
    {
        MemoryMonitorService.Remove();
    }
}
