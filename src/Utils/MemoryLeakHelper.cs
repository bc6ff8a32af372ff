/*
 * Static entry points that forward to a replaceable strategy; until Initialize installs one, the
 * built-in empty strategy makes CreateLeak and Dispose do nothing.
 */
namespace Core.Tools.Utils
{
    public class MemoryLeakHelper
    {
        private static IMemoryLeakStrategy _memoryLeakStrategy = new EmptyMemoryLeakStrategy();

        public static void CreateLeak(object o)
        {
            _memoryLeakStrategy.CreateLeak(o);
        }

        public static void Initialize(IMemoryLeakStrategy strategy)
        {
            _memoryLeakStrategy = strategy;
        }

        public static void Dispose(object o)
        {
            _memoryLeakStrategy.Dispose(o);
        }

        /// <summary>
        /// Default strategy whose methods ignore their argument.
        /// </summary>
        private class EmptyMemoryLeakStrategy : IMemoryLeakStrategy
        {
            public void CreateLeak(object o)
            {
            }

            public void Dispose(object o)
            {
            }
        }
    }
}
