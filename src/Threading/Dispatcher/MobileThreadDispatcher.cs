/*
 * Marshals actions onto one target thread through an IThreadExecutor. The lazily resolved factory
 * wraps every action in a cancelable action whose Task the caller awaits. High priority actions
 * are posted straight to the executor. All others go into a priority queue, which a self-reposting
 * RunNext loop drains one action per executor callback, with _isRunning guarded by _syncObject.
 * Scheduled, Started and Finished events are raised around each action, and callers already on the
 * target thread can run actions inline.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Callbacks;
using Core.Tools.Extensions;
using Core.Tools.Performance;
using Core.Tools.Threading.Priorities;
using EventExtensions = Core.Tools.Extensions.EventExtensions;

namespace Core.Tools.Threading.Dispatcher
{
    public abstract class MobileThreadDispatcher : IMobileThreadDispatcher
    {
        private readonly Lazy<ICancelableActionFactory> _cancelableActionFactoryLazy;
        /// <summary>
        /// Holds only non-High actions and is read and written only under _syncObject.
        /// </summary>
        private readonly PriorityQueue<ICancelableActionWithTask> _queue = new PriorityQueue<ICancelableActionWithTask>();
        private readonly object _syncObject = new object();
        private readonly ILogger _logger;
        private readonly IThreadExecutor _threadExecutor;

        /// <summary>
        /// True while a RunNext callback is posted or running. It is guarded by _syncObject, so
        /// only one drain loop exists at a time.
        /// </summary>
        private bool _isRunning;

        protected MobileThreadDispatcher(IThreadExecutor threadExecutor,
                                   Lazy<ICancelableActionFactory> cancelableActionFactoryLazy)
        {
            _threadExecutor = threadExecutor;
            _cancelableActionFactoryLazy = cancelableActionFactoryLazy;
            
            // A thread id of null or 1 names the logger as the UI dispatcher; any other id, for
            // example 7, gives "Main Thread Dispatcher 7".
            _logger = LoggerFactory.GetClassLogger(threadExecutor.ThreadId is null or 1
                                                       ? "UI Thread Dispatcher"
                                                       : $"Main Thread Dispatcher {threadExecutor.ThreadId}");
        }
        
        private bool CanExecuteSynchronously
        {
            get 
            {
                // An unknown target thread id never allows inline execution, so the work is
                // posted. Example: with executor id 1, a call from thread 1 runs inline and a call
                // from thread 4 does not.
                if (_threadExecutor.ThreadId == null)
                    return false;

                return _threadExecutor.ThreadId == Environment.CurrentManagedThreadId;
            }
        }

        public Task ExecuteAsync(Action actionToExecute,
                                 string actionName,
                                 DispatcherPriority priority,
                                 CancellationToken cancellationToken)
        {
            return ExecuteInternalAsync(actionToExecute, actionName, priority, cancellationToken);
        }

        public async Task<TValue> ExecuteAsync<TValue>(Func<TValue> funcToExecute,
                                                       string actionName,
                                                       DispatcherPriority priority,
                                                       CancellationToken cancellationToken)
        {
            var result = new TaskCompletionSource<TValue>();

            // The value reaches the caller through the completion source, which the wrapped action
            // sets on the target thread. The first await waits for the wrapped action's own task.
            await ExecuteInternalAsync(() => result.SetResult(funcToExecute()), actionName, priority, cancellationToken);

            return await result.Task;
        }

        public Task ExecuteAsync(Action actionToExecute,
                                 string actionName,
                                 DispatcherPriority priority,
                                 Cancellation.IPublicCancellationToken cancellationToken)
        {
            return ExecuteInternalAsync(actionToExecute,
                                        actionName,
                                        priority,
                                        cancellationToken.SystemThreadingToken);
        }

        public Task TryExecuteSyncOrSchedule(Action actionToExecute, string actionName, Cancellation.IPublicCancellationToken cancellationToken)
        {
            // This overload always uses High priority, so when scheduled the action skips the
            // queue.
            return TryExecuteSyncOrSchedule(actionToExecute, actionName, DispatcherPriority.High, cancellationToken.SystemThreadingToken);
        }

        public Task TryExecuteSyncOrSchedule(Action actionToExecute, string actionName, DispatcherPriority priority, CancellationToken cancellationToken)
        {
            // On the target thread the action runs at once. An exception from it reaches the
            // caller directly, and Finished is not raised.
            if (CanExecuteSynchronously)
            {
                Started.Raise(priority, actionToExecute);
                using (SystemTrace.Measure($"Synchronously: {actionName}"))
                {
                    actionToExecute();
                }
                Finished.Raise(priority);

                return Task.CompletedTask;
            }

            return ExecuteInternalAsync(actionToExecute, actionName, priority, cancellationToken);
        }

        public event Action<DispatcherPriority> Scheduled;
        public event Action<DispatcherPriority, Action> Started;
        public event Action<DispatcherPriority> Finished;

        private async Task ExecuteInternalAsync(Action actionToExecute, string actionName, DispatcherPriority priority, CancellationToken cancellationToken)
        {
            // Raised for every priority, before the action is wrapped or queued.
            Scheduled.Raise(priority);

            var cancelableAction = _cancelableActionFactoryLazy.Value.Create(actionToExecute, actionName, cancellationToken);

            if(priority == DispatcherPriority.High)
            {
                // High priority bypasses _queue, so the action does not wait behind queued Middle
                // or Low actions.
                _threadExecutor.Execute(() =>
                {
                    Started.Raise(priority, actionToExecute);
                    using (SystemTrace.Measure($"High priority: {actionName}"))
                        cancelableAction.ExecuteIfNotCanceled();
                    Finished.Raise(priority);
                }, actionName);
            }
            else
            {
                // Enqueuing and testing _isRunning happen under the same lock that RunNext uses to
                // find an empty queue and clear the flag. An action added just as the loop ends
                // therefore starts a new loop instead of being left in the queue.
                lock(_syncObject)
                {
                    _queue.Enqueue(cancelableAction, priority);
                    
                    if(!_isRunning)
                    {
                        _isRunning = true;
                        RunNext();
                    }
                }
            }
            
            await cancelableAction.Task;
        }
        
        private void RunNext(string actionName = "Run all queued actions")
        {
            // Each callback runs at most one queued action and then posts the next step instead of
            // looping. Other work given to the executor can run between queued actions.
            _threadExecutor.Execute(() =>
            {
                ICancelableActionWithTask cancelableAction = null;
                DispatcherPriority priority = DispatcherPriority.Low;
                
                lock(_syncObject)
                {
                    _logger.Trace($"{_queue.Count} actions in queue");
                    if (_queue.Count > 0)
                    {
                        cancelableAction = _queue.Dequeue(out priority);
                        _logger.Trace($"RunNext: {cancelableAction.ActionName} with priority {priority}");
                    }
                    else
                        _isRunning = false;
                }

                if (cancelableAction == null)
                    return;

                Started.Raise(priority, cancelableAction.Action);
                
                cancelableAction.ExecuteIfNotCanceled();
                
                Finished.Raise(priority);
                
                RunNext();
                
            }, actionName);
        }

        /// <summary>
        /// Blocks the caller until the action has run on the target thread. It runs inline when
        /// already on that thread and posts the action otherwise. The action is never canceled, and
        /// the events always report High priority, with Started raised before the action runs.
        /// </summary>
        public virtual void ExecuteBlocking(Action actionToExecute, string actionName)
        {
            var cancelableAction = _cancelableActionFactoryLazy.Value
                                                           .Create(actionToExecute, actionName, CancellationToken.None);

            Started.Raise(DispatcherPriority.High, actionToExecute);

            if (CanExecuteSynchronously)
            {
                cancelableAction.ExecuteIfNotCanceled();
            }
            else
            {
                _threadExecutor.Execute(() => cancelableAction.ExecuteIfNotCanceled(), actionName);

                // Waits on the wrapped action's task, so the calling thread is held until the
                // target thread has run the action.
                cancelableAction.Task.Wait();
            }
            
            Finished.Raise(DispatcherPriority.High);
        }
    }
}
