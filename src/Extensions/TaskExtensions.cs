/*
 * Helpers that attach continuations on the default scheduler to observe a task's exception, either
 * marking it handled or passing it to a handler. The rest build tasks that are already completed
 * or cancelled.
 */
namespace Core.Tools.Extensions
{
    using System;
    using global::System.Threading.Tasks;

    public static class TaskExtensions
    {
        /// <summary>
        /// The body is empty, so the task is neither awaited nor is its exception observed.
        /// </summary>
        public static void IgnoreResult(this Task task)
        {
        }

        public static Task HandleException(this Task task)
        {
            // Handle(_ => true) marks every inner exception as handled, so the fault counts as
            // observed. The original task is returned, not the continuation, so awaiting it still
            // throws.
            task.ContinueWith(t => t.Exception?.Handle(_ => true), TaskScheduler.Default);
            return task;
        }

        public static Task<T> HandleException<T>(this Task<T> task)
        {
            task.ContinueWith(t => t.Exception?.Handle(_ => true), TaskScheduler.Default);
            return task;
        }

        /// <summary>
        /// The handler receives the whole AggregateException on a pool thread; a cancelled task has
        /// no Exception, so the handler is not called for it.
        /// </summary>
        public static void HandleException(this Task task, Action<Exception> handler)
        {
            task.ContinueWith(
                t =>
                    {
                        if (t.Exception is not null)
                        {
                            handler(t.Exception);
                        }
                    },
                TaskScheduler.Default);
        }

        public static void HandleTaskCanceledException(this Task task, Action<Exception> handler)
        {
            task.ContinueWith(
                t =>
                    {
                        // The result of GetRealException is tested, but the handler gets the whole
                        // AggregateException. A task cancelled through its token, or by an async
                        // method that throws a cancellation exception, ends Canceled with no
                        // Exception, so the handler gets a TaskCanceledException for it.
                        if (t.IsCanceled || t.Exception?.GetRealException() is TaskCanceledException)
                        {
                            handler(t.IsCanceled ? new TaskCanceledException(t) : t.Exception!);
                        }
                    },
                TaskScheduler.Default);
        }

        /// <summary>
        /// The result is a Task&lt;T&gt; typed as plain Task, so the value can be reached only
        /// through a cast; ToTaskWithParameter returns the same task typed as Task&lt;T&gt;.
        /// </summary>
        public static Task ToTask<T>(this T result)
        {
            var source = new TaskCompletionSource<T>();
            source.SetResult(result);
            return source.Task;
        }

        public static Task<T> ToTaskWithParameter<T>(this T result)
        {
            var source = new TaskCompletionSource<T>();
            source.SetResult(result);
            return source.Task;
        }

        /// <summary>
        /// Awaiting the returned task throws TaskCanceledException.
        /// </summary>
        public static Task<T> CreateCancelledTask<T>()
        {
            var source = new TaskCompletionSource<T>();
            source.SetCanceled();
            return source.Task;
        }
    }
}
