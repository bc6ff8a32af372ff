/*
 * Blocks the calling thread for the given number of milliseconds.
 */
namespace Core.Tools.Threading;

public interface IThreadSleepService
{
    void Wait(int milliseconds);
}
