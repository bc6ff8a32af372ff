/*
 * Builds three schedulers once, at construction: the default thread-pool scheduler, a
 * MainThreadTaskScheduler wrapping the main-thread dispatcher and a UIThreadTaskScheduler wrapping
 * the UI-thread dispatcher. The same instances are returned on every read.
 */
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Tasks;

[Export(InstanceKind.Singleton, new [] { typeof(ITaskSchedulersProvider) })]
public class TaskSchedulersProvider : ITaskSchedulersProvider
{
    public TaskSchedulersProvider(IMainThreadDispatcher mainThreadDispatcher, IUIThreadDispatcher uiThreadDispatcher)
    {
        ThreadPool = TaskScheduler.Default;
        MainThread = new MainThreadTaskScheduler(mainThreadDispatcher);
        UIThread = new UIThreadTaskScheduler(uiThreadDispatcher);
    }

    public TaskScheduler UIThread { get; }
    public TaskScheduler MainThread { get; }
    public TaskScheduler ThreadPool { get; }
}
