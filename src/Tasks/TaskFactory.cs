/*
 * Exposes Task.Run, Task.Factory.StartNew, ContinueWith and ContinueWhenAll as instance methods
 * behind ITaskFactory, registered as a singleton. Most methods forward their arguments unchanged,
 * and StartNew always uses TaskCreationOptions.None with the caller's scheduler. HandleExceptions
 * builds on ContinueWith with OnlyOnFaulted, so its handler runs only for faulted tasks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Container;

namespace Core.Tools.Tasks;

[Export(InstanceKind.Singleton, new [] { typeof(ITaskFactory) })]
public sealed class TaskFactory : ITaskFactory
{
    // Task.Run with a Func<Task> unwraps the inner task, so the returned task completes when the
    // async work finishes. The token only stops the delegate from starting; once it runs, the
    // delegate must observe the token itself.
    public Task TaskRun(Func<Task> action, CancellationToken cancellationToken)
    {
        return Task.Run(action, cancellationToken);
    }

    public Task<T> TaskRun<T>(Func<Task<T>> action, CancellationToken cancellationToken)
    {
        return Task.Run(action, cancellationToken);
    }

    [Obsolete("Use overload with CancellationToken")]
    public Task StartNew(Action action, TaskScheduler scheduler)
    {
        return Task.Factory.StartNew(action, CancellationToken.None, TaskCreationOptions.None, scheduler);
    }

    // The token cancels the task only if it has not started yet. With TaskCreationOptions.None,
    // the given scheduler alone decides where the work runs.
    public Task StartNew(Action action, CancellationToken cancellationToken, TaskScheduler scheduler)
    {
        return Task.Factory.StartNew(action, cancellationToken, TaskCreationOptions.None, scheduler);
    }

    public Task<T> StartNew<T>(Func<T> func, CancellationToken cancellationToken, TaskScheduler scheduler)
    {
        return Task.Factory.StartNew(func, cancellationToken, TaskCreationOptions.None, scheduler);
    }

    public Task ContinueWith(Task task, Action<Task> continuationAction, CancellationToken cancellationToken,
        TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler)
    {
        return task.ContinueWith(continuationAction, cancellationToken, continuationOptions, taskScheduler);
    }

    // Uses CancellationToken.None and TaskContinuationOptions.None, so the continuation runs
    // whatever the outcome of the antecedent task.
    public Task ContinueWith(Task task, Action<Task> continuationAction, TaskScheduler taskScheduler)
    {
        return task.ContinueWith(continuationAction, taskScheduler);
    }

    public Task ContinueWith<T>(Task<T> task, Action<Task<T>> continuationAction, CancellationToken cancellationToken,
        TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler)
    {
        return task.ContinueWith(continuationAction, cancellationToken, continuationOptions, taskScheduler);
    }

    public Task<TResult> ContinueWith<T, TResult>(Task<T> task, Func<Task<T>, TResult> continuationFunction,
        CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler)
    {
        return task.ContinueWith(continuationFunction, cancellationToken, continuationOptions, taskScheduler);
    }

    public Task<TResult> ContinueWith<TResult>(Task task, Func<Task, TResult> continuationFunction,
        CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler)
    {
        return task.ContinueWith(continuationFunction, cancellationToken, continuationOptions, taskScheduler);
    }

    // The function receives the same task array once every task has completed, faulted or been
    // canceled.
    public Task<T> ContinueWhenAll<T>(Task[] tasks, Func<Task[], T> continuationFunction,
        CancellationToken cancellationToken, TaskContinuationOptions continuationOptions, TaskScheduler taskScheduler)
    {
        return Task.Factory.ContinueWhenAll(tasks, continuationFunction, cancellationToken, continuationOptions,
            taskScheduler);
    }

    // For an antecedent that succeeds or is canceled, the continuation is skipped and the returned
    // task ends canceled, so awaiting it then throws TaskCanceledException.
    public Task HandleExceptions(Task task, Action<Task> continuationAction, TaskScheduler taskScheduler)
    {
        return ContinueWith(task, continuationAction, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted,
            taskScheduler);
    }

    public Task HandleExceptions<T>(Task<T> task, Action<Task<T>> continuationAction, TaskScheduler taskScheduler)
    {
        return ContinueWith(task, continuationAction, CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted,
            taskScheduler);
    }
}
