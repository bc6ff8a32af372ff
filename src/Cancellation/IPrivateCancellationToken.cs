/*
 * Owner-side cancellation handle: it can cancel, and it exposes a public token and a system token.
 */
namespace Core.Tools.Cancellation;

public interface IPrivateCancellationToken
{
    IPublicCancellationToken PublicToken { get; }
    CancellationToken SystemThreadingToken { get; }
    bool IsCanceled { get; }

    void Cancel();
    void TryCancel();
}
