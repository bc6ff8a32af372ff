/*
 * Creates task completion sources, waits on one with a timeout and a public cancellation token to
 * get a bool, and tries to set the result of a source.
 */
using Core.Tools.Cancellation;

namespace Core.Tools.TimeoutHelpers;

public interface ITaskCompletionSourceService
{
    TaskCompletionSource<T> CreateSource<T>();
    Task<bool> WaitForTaskCompletionSourceWithTimeout<T>(TaskCompletionSource<T> taskCompletionSource, TimeSpan timeout, IPublicCancellationToken cancellationToken);
    bool TrySetResultForSource<T>(TaskCompletionSource<T> taskCompletionSource, T result);
}
