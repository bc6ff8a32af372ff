/*
 * Hands out ids 1, 2, 3 and so on for the life of the process, incremented atomically across
 * threads.
 */
using System.Threading;

namespace Core.Tools.Application.Instrumentation
{
    public static class RuntimeIdProvider
    {
        private static long _lastUsedId;

        public static long GenerateId() => Interlocked.Increment(ref _lastUsedId);
    }
}
