/*
 * A container singleton that makes a new, independent token on each Create call.
 */
using Core.Container;

namespace Core.Tools.Cancellation;

[Export(InstanceKind.Singleton, typeof(IPrivateCancellationTokenFactory))]
public class PrivateCancellationTokenFactory : IPrivateCancellationTokenFactory
{
    public IPrivateCancellationToken Create()
    {
        return new PrivateCancellationToken();
    }
}
