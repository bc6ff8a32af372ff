/*
 * Runs background functions one after another on the thread pool and delivers each result to the
 * main thread. The whole chain stops at the first failure. Each job becomes a thread-pool task
 * plus two main-thread continuations, one for success and one for fault or cancel. One shared
 * CancellationTokenSource covers the current chain. Cancel cancels and disposes it, and the next
 * schedule call creates a fresh one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Container;

namespace Core.Tools.Tasks
{
    [Export(InstanceKind.InstancePerContainer, typeof(IBackgroundTaskExecutor))]
    public class BackgroundTaskExecutor : IBackgroundTaskExecutor, IDisposable
    {
        private readonly ITaskFactory _taskFactory;
        private readonly ITaskSchedulersProvider _taskSchedulersProvider;
        
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Success continuation of the most recent job. New jobs continue from it with
        /// OnlyOnRanToCompletion, so after a failed or canceled link every later link is canceled.
        /// </summary>
        private Task _lastTask;

        public BackgroundTaskExecutor(ITaskFactory taskFactory,
                                      ITaskSchedulersProvider taskSchedulersProvider)
        {
            _taskFactory = taskFactory;
            _taskSchedulersProvider = taskSchedulersProvider;
        }

        /// <summary>
        /// This handler wraps the given exception in a new AggregateException and throws it from
        /// inside whichever main-thread continuation calls it.
        /// </summary>
        public static Action<Exception> RethrowException => exception => throw new AggregateException(exception);

        public void ScheduleTaskWithContinuation<T>(Func<T> threadPoolFunc,
                                                    Action<T> mainThreadContinuation,
                                                    Action<Exception> exceptionHandlingContinuation)
        {
            RecreateCancellationTokenIfNeeded();

            Task<T> task;

            // Example: jobs A then B are scheduled. B's function waits for A's success
            // continuation. If A's function throws, that continuation is canceled, so B's task is
            // canceled and B never runs.
            if(_lastTask != null)
            {
                task = _taskFactory.ContinueWith(_lastTask,
                                                 _ => threadPoolFunc(),
                                                 _cancellationTokenSource.Token,
                                                 TaskContinuationOptions.OnlyOnRanToCompletion,
                                                 _taskSchedulersProvider.ThreadPool);
            }
            else
            {
                task = _taskFactory.StartNew(threadPoolFunc, _cancellationTokenSource.Token, _taskSchedulersProvider.ThreadPool);
            }

            ScheduleTaskInner(mainThreadContinuation, exceptionHandlingContinuation, task);
        }

        public void Cancel()
        {
            if (_cancellationTokenSource == null)
                return;

            _cancellationTokenSource.Cancel();

            Cleanup();
        }

        public void ScheduleAsyncTaskWithContinuation<T>(Func<Task<T>> threadPoolFunc,
                                                         Action<T> mainThreadContinuation,
                                                         Action<Exception> exceptionHandlingContinuation)
        {
            RecreateCancellationTokenIfNeeded();

            Task<T> task;

            if(_lastTask != null)
            {
                // Unwrap makes the task follow the inner Task<T>, so the continuations see its
                // result or fault rather than the outer task that only started it.
                task = _taskFactory.ContinueWith(_lastTask, _ => threadPoolFunc(), _cancellationTokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, _taskSchedulersProvider.ThreadPool).Unwrap();
            }
            else
            {
                task = _taskFactory.StartNew(threadPoolFunc, _cancellationTokenSource.Token, _taskSchedulersProvider.ThreadPool).Unwrap();
            }

            ScheduleTaskInner(mainThreadContinuation, exceptionHandlingContinuation, task);
        }

        private void ScheduleTaskInner<T>(Action<T> mainThreadContinuation, Action<Exception> exceptionHandlingContinuation, Task<T> backgroundTask)
        {
            // The token is captured now. A later Cancel disposes the source and a new one may be
            // created, so both continuations still observe the cancel of their own chain.
            var mainThreadTaskToken = _cancellationTokenSource.Token;

            // This continuation runs on the main thread only when the background task faulted or
            // was canceled. It is not bound to the chain token. For a canceled task t.Exception is
            // null, so the handler is called only for real faults.
            _taskFactory.ContinueWith(backgroundTask, t =>
            {
                // A chain that was already dropped must not cancel the next one.
                if (!mainThreadTaskToken.IsCancellationRequested)
                    Cancel();

                var exception = t.Exception;

                if (exception != null)
                    exceptionHandlingContinuation(exception);
                
            }, CancellationToken.None, TaskContinuationOptions.NotOnRanToCompletion, _taskSchedulersProvider.MainThread);

            // If a Cancel has already cleared the source, no success continuation is registered
            // and _lastTask stays null, so the next job starts a new chain.
            if (_cancellationTokenSource == null)
                return;

            var mainThreadTask = _taskFactory.ContinueWith(backgroundTask, t =>
            {
                // The token is checked again at run time because Cancel may arrive after the
                // continuation was queued.
                if (mainThreadTaskToken.IsCancellationRequested)
                    return;

                try
                {
                    mainThreadContinuation(t.Result);
                }
                catch (Exception ex)
                {
                    // An exception from the caller's continuation ends the chain before it is
                    // reported, so jobs scheduled after it do not run.
                    Cancel();

                    exceptionHandlingContinuation(ex);
                }
            }, mainThreadTaskToken, TaskContinuationOptions.OnlyOnRanToCompletion, _taskSchedulersProvider.MainThread);

            _lastTask = mainThreadTask;
        }

        private void RecreateCancellationTokenIfNeeded()
        {
            if (_cancellationTokenSource == null)
                _cancellationTokenSource = new CancellationTokenSource();
        }

        private void Cleanup()
        {
            _lastTask = null;
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
        }

        public void Dispose()
        {
            Cancel();
        }
    }
}
