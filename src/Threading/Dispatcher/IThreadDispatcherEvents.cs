/*
 * Notifies when dispatched work is scheduled, starts (with its action) and finishes, each per
 * priority.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IThreadDispatcherEvents
{
    event Action<DispatcherPriority> Scheduled;
    event Action<DispatcherPriority, Action> Started;
    event Action<DispatcherPriority> Finished;
}
