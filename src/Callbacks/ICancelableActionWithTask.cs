/*
 * A named action, possibly null, that exposes a Task and is run through ExecuteIfNotCanceled.
 */
namespace Core.Tools.Callbacks;

public interface ICancelableActionWithTask
{
    Task Task { get; }
    Action? Action { get; }
    string ActionName { get; }

    void ExecuteIfNotCanceled();
}
