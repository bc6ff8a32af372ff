using Core.Container;

namespace Core.Tools.Callbacks;

[Export(InstanceKind.Singleton, typeof(ICancelableActionFactory))]
public class CancelableActionFactory : ICancelableActionFactory
{
    public ICancelableActionWithTask Create(Action action, string actionName, CancellationToken cancellationToken)
    {
        return new CancelableActionWithTask(action, actionName, cancellationToken);
    }
}

/// <summary>
/// Task ends RanToCompletion when Action has run, Canceled when it was skipped, and Faulted with
/// the exception Action threw. The exception goes into Task, never out of ExecuteIfNotCanceled,
/// so the dispatcher goes on with its queue.
/// </summary>
public class CancelableActionWithTask : ICancelableActionWithTask
{
    private readonly CancellationToken _cancellationToken;
    private readonly TaskCompletionSource _taskCompletionSource = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public CancelableActionWithTask(Action action, string actionName, CancellationToken cancellationToken)
    {
        Action = action;
        ActionName = actionName;
        _cancellationToken = cancellationToken;
    }

    public Task Task => _taskCompletionSource.Task;
    public Action? Action { get; }
    public string ActionName { get; }

    public void ExecuteIfNotCanceled()
    {
        if (_cancellationToken.IsCancellationRequested)
        {
            _taskCompletionSource.TrySetCanceled(_cancellationToken);
            return;
        }

        try
        {
            Action?.Invoke();
            _taskCompletionSource.TrySetResult();
        }
        catch (Exception exception)
        {
            _taskCompletionSource.TrySetException(exception);
        }
    }
}
