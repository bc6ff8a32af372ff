/*
 * Disposal helpers that skip the call when there is nothing to dispose.
 */
using System;

namespace Core.Tools.Extensions
{
    public static class DisposableExtensions
    {
        public static void DisposeIfDisposable(this object disposable)
        {
            (disposable as IDisposable)?.Dispose();
        }

        public static void DisposeIfCreated<T>(this Lazy<T> lazyDisposable) where T : IDisposable
        {
            // IsValueCreated is checked first, so disposal never forces an unused value to be
            // created.
            if (lazyDisposable.IsValueCreated)
            {
                lazyDisposable.Value.Dispose();
            }
        }
    }
}
