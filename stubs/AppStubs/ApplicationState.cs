// Stand-in for the app's lifecycle (active / inactive), which the app hands to the library.
// It starts active; Deactivate and Activate switch it, as the platform would.
using Core.Tools.States;

namespace AppStubs;

public sealed class ApplicationState : IApplicationState
{
    private TaskCompletionSource _activation = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public ApplicationState()
    {
        _activation.SetResult();
    }

    public bool IsActive { get; private set; } = true;
    public Task Activation => _activation.Task;

    public event Action? Activated;
    public event Action? Deactivated;

    public void Deactivate()
    {
        if (!IsActive)
            return;

        _activation = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
        IsActive = false;
        Deactivated?.Invoke();
    }

    public void Activate()
    {
        if (IsActive)
            return;

        IsActive = true;
        _activation.SetResult();
        Activated?.Invoke();
    }
}
