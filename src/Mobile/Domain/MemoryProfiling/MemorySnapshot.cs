/*
 * Carries per-type summaries and three memory figures in megabytes, which are -1 when no memory
 * status service was set; the array passed in is stored as is.
 */
namespace Mobile.Domain.MemoryProfiling;

public class MemorySnapshot
{
    public MemorySnapshot(TypeSummary[] typeSummaries, long managedUsedMemoryInMegabytes, long totalUsedMemoryInMegabytes, long totalPhoneMemoryInMegabytes)
    {
        TypeSummaries = typeSummaries;
        ManagedUsedMemoryInMegabytes = managedUsedMemoryInMegabytes;
        TotalUsedMemoryInMegabytes = totalUsedMemoryInMegabytes;
        TotalPhoneMemoryInMegabytes = totalPhoneMemoryInMegabytes;
    }

    public TypeSummary[] TypeSummaries { get; }
    
    public long ManagedUsedMemoryInMegabytes { get; }
    
    public long TotalUsedMemoryInMegabytes { get; }
    
    public long TotalPhoneMemoryInMegabytes { get; }
}
