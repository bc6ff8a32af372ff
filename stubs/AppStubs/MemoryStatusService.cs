// Stand-in for the device's memory figures: they are read from this process instead.
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Performance;

namespace AppStubs;

public sealed class MemoryStatusService : IMemoryStatusService
{
    private const long BytesInMegabyte = 1024 * 1024;

    public long GetTotalUsedMemoryInMegabytes()
    {
        using var process = Process.GetCurrentProcess();
        return process.WorkingSet64 / BytesInMegabyte;
    }

    public long GetManagedUsedMemoryInMegabytes() => GC.GetTotalMemory(false) / BytesInMegabyte;

    public long GetTotalDeviceMemoryInMegabytes() => GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / BytesInMegabyte;
}
