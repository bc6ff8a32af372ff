/*
 * Builds a named cancelable action from an action and a cancellation token.
 */
namespace Core.Tools.Callbacks;

public interface ICancelableActionFactory
{
    ICancelableActionWithTask Create(
        Action action,
        string actionName,
        CancellationToken cancellationToken);
}
