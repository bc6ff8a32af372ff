/*
 * Supplies task schedulers for the main thread, the thread pool and the UI thread.
 */
namespace Core.Tools.Tasks;

public interface ITaskSchedulersProvider
{
    TaskScheduler MainThread { get; }
    TaskScheduler ThreadPool { get; }
    TaskScheduler UIThread { get; }
}
