namespace Core.Tools.Tasks;

/// <summary>
/// Интерфейс предполагает две реализации:
/// 1) для тестирования используется реализация запускающая задачу синхронно.
/// При этом для тестов убирается любой шум связанный с исключениями во внутренних задачах.
/// А возможные задачи, которые выходят за пределы тестирования обрабатываются отдельным образом,
/// поскольку штатно они запускаются в фоновом потоке.
/// 2) Вторая реализация выступает обывательсной реализацией и запуск задачи ведется всегда в фоновом потоке.
/// </summary>
public interface ITaskFactory
{
    /// <summary>
    /// Always go through this factory rather than calling Task.Run directly. Otherwise the
    /// synchronous test implementation is bypassed.
    /// </summary>
    Task TaskRun(Func<Task> action, CancellationToken cancellationToken);
    Task<T> TaskRun<T>(Func<Task<T>> action, CancellationToken cancellationToken);
    /// <summary>
    /// The scheduler decides the thread, for example one taken from ITaskSchedulersProvider.
    /// </summary>
    Task StartNew(Action action, TaskScheduler scheduler);
    Task StartNew(Action action, CancellationToken cancellationToken, TaskScheduler scheduler);
    Task<T> StartNew<T>(Func<T> func, CancellationToken cancellationToken, TaskScheduler scheduler);

    Task ContinueWith(Task task, Action<Task> continuationAction, CancellationToken cancellationToken,
        TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

    Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuationAction, CancellationToken cancellationToken,
        TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

    Task<TResult> ContinueWith<T, TResult>(Task<T> task, Func<Task<T>, TResult> continuationFunction,
        CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

    Task<TResult> ContinueWith<TResult>(Task task, Func<Task, TResult> continuationFunction,
        CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

    Task<T> ContinueWhenAll<T>(Task[] tasks, Func<Task[], T> continuationFunction, CancellationToken cancellationToken,
        TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler);

    /// <summary>
    /// The continuationAction runs for the faulted task, so its exceptions are observed rather than
    /// lost.
    /// </summary>
    Task HandleExceptions(Task task, Action<Task> continuationAction, TaskScheduler taskScheduler);
    Task HandleExceptions<T>(Task<T> task, Action<Task<T>> continuationAction, TaskScheduler taskScheduler);

    /// <summary>
    /// This overload has no token and no options, so the continuation always runs once the task
    /// ends.
    /// </summary>
    Task ContinueWith(Task task, Action<Task> continuationAction, TaskScheduler taskScheduler);
}
