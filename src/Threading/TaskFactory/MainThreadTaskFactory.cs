using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Tasks;

namespace Core.Tools.Threading.TaskFactory;

/// <summary>
/// The main-thread counterpart of UIThreadTaskFactory: one shared factory whose tasks run on the
/// main thread scheduler.
/// </summary>
[Export(InstanceKind.SingleInstance, typeof(IMainThreadTaskFactory))]
public class MainThreadTaskFactory : global::System.Threading.Tasks.TaskFactory, IMainThreadTaskFactory
{
    public MainThreadTaskFactory(MainThreadTaskScheduler mainThreadTaskScheduler) : base(mainThreadTaskScheduler)
    {
    }
}
