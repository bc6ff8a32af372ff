/*
 * Gives the cancelling side of a token pair: Cancel and TryCancel act on the private source, and
 * code that holds only PublicToken sees the result through IsCanceled, Canceled and the system
 * token.
 */
using Core.Container;

namespace Core.Tools.Cancellation;

/// <summary>
/// Owns its CancellationTokenSource; PublicToken observes the same token.
/// </summary>
[Export(InstanceKind.Transient, typeof(IPrivateCancellationToken))]
public class PrivateCancellationToken : IPrivateCancellationToken
{
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    public PrivateCancellationToken()
    {
        // Built once, so every read of PublicToken returns the same wrapper and the same Canceled
        // event.
        PublicToken = new PublicCancellationToken(_cancellationTokenSource.Token);
    }

    public IPublicCancellationToken PublicToken { get; }
    public CancellationToken SystemThreadingToken => _cancellationTokenSource.Token;
    public bool IsCanceled => _cancellationTokenSource.IsCancellationRequested;

    /// <summary>
    /// Throws when the token is already cancelled.
    /// </summary>
    public void Cancel()
    {
        if (IsCanceled)
            throw new InvalidOperationException("The token is already canceled");

        _cancellationTokenSource.Cancel();
    }

    /// <summary>
    /// Calling this a second time does nothing, whereas Cancel throws on its second call.
    /// </summary>
    public void TryCancel()
    {
        if (!IsCanceled)
            _cancellationTokenSource.Cancel();
    }
}
