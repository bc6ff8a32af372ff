/*
 * Runs a function on the thread pool, then passes its result to a main-thread continuation or its
 * exception to a handler; the executor can be canceled and disposed.
 */
namespace Core.Tools.Tasks;

public interface IBackgroundTaskExecutor : IDisposable
{
    void ScheduleTaskWithContinuation<T>(Func<T> threadPoolTask, Action<T> mainThreadContinuation,
        Action<Exception> exceptionHandlingContinuation);

    void Cancel();
}
