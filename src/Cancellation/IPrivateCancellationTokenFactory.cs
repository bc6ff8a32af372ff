/*
 * Creates a new private cancellation token that its owner can later cancel.
 */
namespace Core.Tools.Cancellation;

public interface IPrivateCancellationTokenFactory
{
    IPrivateCancellationToken Create();
}
