/*
 * Blocks the calling thread with Thread.Sleep, behind an injectable interface.
 */
using Core.Container;

namespace Core.Tools.Threading;

[Export(InstanceKind.Singleton, typeof(IThreadSleepService))]
public class ThreadSleepService : IThreadSleepService
{
    public void Wait(int milliseconds)
    {
        Thread.Sleep(milliseconds);
    }
}
