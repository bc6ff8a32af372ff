using Core.Tools.Extensions;

namespace Core.Tools.Cancellation;

/// <summary>
/// The observing side over a CancellationToken. Canceled is raised when the token is cancelled.
/// </summary>
public class PublicCancellationToken : IPublicCancellationToken
{
    /// <summary>
    /// A token that is never cancelled.
    /// </summary>
    public static readonly PublicCancellationToken None = new(CancellationToken.None);

    public PublicCancellationToken(CancellationToken cancellationToken)
    {
        SystemThreadingToken = cancellationToken;
        cancellationToken.Register(() => Canceled.Raise());
    }

    public bool IsCanceled => SystemThreadingToken.IsCancellationRequested;
    public CancellationToken SystemThreadingToken { get; }
    public event Action? Canceled;

    public CancellationTokenRegistration Register(Action callback)
    {
        return SystemThreadingToken.Register(callback);
    }

    public void ThrowIfCancellationRequested()
    {
        SystemThreadingToken.ThrowIfCancellationRequested();
    }
}
