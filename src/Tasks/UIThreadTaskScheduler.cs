/*
 * Runs tasks through the UI-thread dispatcher: each queued task is posted via ExecuteAsync at
 * Middle priority, with no cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Tasks;

[Export(InstanceKind.Singleton, new Type[] { })]
public class UIThreadTaskScheduler: TaskScheduler
{
    private readonly IUIThreadDispatcher _uiThreadDispatcher;

    public UIThreadTaskScheduler(IUIThreadDispatcher uiThreadDispatcher)
    {
        _uiThreadDispatcher = uiThreadDispatcher;
    }

    protected override void QueueTask(Task task)
    {
        _uiThreadDispatcher.ExecuteAsync(() => { TryExecuteTask(task); }, "UIThreadTaskScheduler.QueueTask", DispatcherPriority.Middle, PublicCancellationToken.None);
    }

    // Inline execution is always refused, so a task scheduled here never runs directly on the
    // thread that queues it or waits on it.
    protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
    {
        return false;
    }

    // The dispatcher's queue is not inspected, so debuggers see no pending tasks for this
    // scheduler.
    protected override IEnumerable<Task> GetScheduledTasks()
    {
        return Enumerable.Empty<Task>();
    }
}
