/*
 * Cancels a token source and then disposes it; calling Cancel after Dispose would throw.
 */
using System.Threading;

namespace Core.Tools.Extensions
{
    public static class CancellationTokenSourceExtensions
    {
        public static void CancelAndDispose(this CancellationTokenSource cancellationTokenSource)
        {
            cancellationTokenSource.Cancel();
            cancellationTokenSource.Dispose();
        }
    }
}
