/*
 * A TaskScheduler that runs tasks on the main thread by handing each one to the main-thread
 * dispatcher at Middle priority, with no cancellation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Tasks
{
    [Export(InstanceKind.Singleton)]
    public class MainThreadTaskScheduler : TaskScheduler
    {
        private readonly IMainThreadDispatcher _mainThreadDispatcher;

        public MainThreadTaskScheduler(IMainThreadDispatcher mainThreadDispatcher)
        {
            _mainThreadDispatcher = mainThreadDispatcher;
        }

        protected override void QueueTask(Task task)
        {
            _mainThreadDispatcher.ExecuteAsync(() => TryExecuteTask(task), "MainThreadTaskScheduler.QueueTask", DispatcherPriority.Middle, PublicCancellationToken.None);
        }

        /// <summary>
        /// Returning false stops tasks from running inline, so even a continuation requested from
        /// the main thread goes through the dispatcher queue.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return false;
        }

        /// <summary>
        /// No list of pending tasks is kept, so none is reported.
        /// </summary>
        protected override IEnumerable<Task> GetScheduledTasks()
        {
            return global::System.Linq.Enumerable.Empty<Task>();
        }
    }
}
