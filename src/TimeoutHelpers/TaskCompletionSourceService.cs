/*
 * Thin helpers over TaskCompletionSource<T>: create one, wait for it with a timeout, and set its
 * result without throwing when it is already completed.
 */
using Core.Container;
using Core.Tools.Cancellation;

namespace Core.Tools.TimeoutHelpers;

[Export(InstanceKind.Singleton, typeof(ITaskCompletionSourceService))]
public class TaskCompletionSourceService : ITaskCompletionSourceService
{
    public TaskCompletionSource<T> CreateSource<T>()
    {
        // Created without RunContinuationsAsynchronously, so code awaiting the task can run inline
        // on the thread that sets its result.
        return new TaskCompletionSource<T>();
    }

    /// <summary>
    /// Cancellation ends the wait early with false, as a timeout does.
    /// </summary>
    public async Task<bool> WaitForTaskCompletionSourceWithTimeout<T>(TaskCompletionSource<T> taskCompletionSource, TimeSpan timeout, IPublicCancellationToken cancellationToken)
    {
        // WhenAny does not throw for a cancelled member, so the awaited value is simply whichever
        // task finished first.
        var completedTask = await Task.WhenAny(taskCompletionSource.Task, Task.Delay(timeout, cancellationToken.SystemThreadingToken));
        return completedTask == taskCompletionSource.Task;
    }

    public bool TrySetResultForSource<T>(TaskCompletionSource<T> taskCompletionSource, T result)
    {
        // Returns false instead of throwing when the source has already completed.
        return taskCompletionSource.TrySetResult(result);
    }
}
