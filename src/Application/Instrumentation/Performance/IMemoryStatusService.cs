/*
 * Reports memory figures in whole megabytes: total used, managed used, and total device memory.
 */
namespace Core.Tools.Application.Instrumentation.Performance;

public interface IMemoryStatusService
{
    long GetTotalUsedMemoryInMegabytes();
    long GetManagedUsedMemoryInMegabytes();
    long GetTotalDeviceMemoryInMegabytes();
}
