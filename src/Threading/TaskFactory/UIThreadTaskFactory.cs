using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Tasks;

namespace Core.Tools.Threading.TaskFactory;

/// <summary>
/// This factory does not require opening a new task factory per unit of work, and can be reused.
/// UI thread scheduler is resolved inside injection, so that it will point to the right instance of UI thread.
/// </summary>
[Export(InstanceKind.SingleInstance)]
public class UIThreadTaskFactory : global::System.Threading.Tasks.TaskFactory
{
    /// <summary>
    /// Every task started through this factory runs on the scheduler passed in here, so the one
    /// shared instance sends all its work to that scheduler.
    /// </summary>
    public UIThreadTaskFactory(UIThreadTaskScheduler uiThreadTaskScheduler) : base(uiThreadTaskScheduler)
    {

    }
}
