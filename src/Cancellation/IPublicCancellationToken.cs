/*
 * Observer-side cancellation view: it checks state, throws on request, and subscribes callbacks.
 * It has no Cancel member.
 */
namespace Core.Tools.Cancellation;

public interface IPublicCancellationToken
{
    bool IsCanceled { get; }
    CancellationToken SystemThreadingToken { get; }
    event Action Canceled;

    CancellationTokenRegistration Register(Action callback);
    void ThrowIfCancellationRequested();
}
