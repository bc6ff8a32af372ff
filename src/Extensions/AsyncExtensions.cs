/*
 * Helpers that turn cancellation into task completion or swallow it. AsTask gives a task that ends
 * only when the token is cancelled; the obsolete ContinueInBackgroundWhenCancelled pair races a
 * task against it; the HandleCancellation family awaits a task and returns a default result when
 * OperationCanceledException is thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Tools.Cancellation;

namespace Core.Tools.Extensions
{
    public static class AsyncExtensions
    {
        public static Task AsTask(this CancellationToken cancellationToken)
        {
            // An infinite delay never finishes on its own, so the task completes only as
            // cancelled; with a token that cannot be cancelled it stays pending forever.
            return Task.Delay(Timeout.Infinite, cancellationToken);
        }

        [Obsolete("Remove this method")]
        public static async Task ContinueInBackgroundWhenCancelled(this Task task,
            IPublicCancellationToken cancellationToken)
        {
            // The outer await yields whichever task finished first and the inner await rethrows
            // its outcome, so a fired token throws while the original task keeps running.
            await await Task.WhenAny(task, cancellationToken.SystemThreadingToken.AsTask());
        }

        [Obsolete("Remove this method")]
        public static async Task<T> ContinueInBackgroundWhenCancelled<T>(this Task<T> task,
            IPublicCancellationToken cancellationToken)
        {
            await ((Task) task).ContinueInBackgroundWhenCancelled(cancellationToken);
            // Reached only when the race ended without throwing, so the task has already completed
            // and Result does not block.
            return task.Result;
        }

        public static async Task HandleCancellation(this Task task)
        {
            try
            {
                await task;
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
        }

        public static async Task<T> HandleCancellation<T>(this Task<T> task) where T : class
        {
            try
            {
                return await task;
            }
            catch (OperationCanceledException)
            {
                // A cancelled task yields null rather than an exception; other exceptions still
                // propagate.
                return default(T);
            }
        }

        public static async Task<T?> HandleCancellationForNullable<T>(this Task<T?> task) where T : class
        {
            try
            {
                return await task;
            }
            catch (OperationCanceledException)
            {
                return default(T?);
            }
        }

        public static async Task<T?> HandleCancellationForValueTypeResult<T>(this Task<T?> task) where T : struct
        {
            try
            {
                return await task;
            }
            catch (OperationCanceledException)
            {
                return default(T?);
            }
        }

        public static async Task<T> HandleCancellationForValueTypeResult<T>(this Task<T> task) where T : struct
        {
            try
            {
                return await task;
            }
            catch (OperationCanceledException)
            {
                return default(T);
            }
        }
    }
}
