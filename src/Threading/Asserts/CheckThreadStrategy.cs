/*
 * Decides whether the calling thread is the one whose managed id was fixed at construction, by
 * comparing the two ids.
 */
using System;

namespace Core.Tools.Threading.Asserts
{
    public class CheckThreadStrategy : ICheckThreadStrategy
    {
        private readonly int _expectedThreadId;

        public CheckThreadStrategy(int expectedThreadId)
        {
            _expectedThreadId = expectedThreadId;
        }

        public bool IsCurrentThreadValid()
        {
            return _expectedThreadId == Environment.CurrentManagedThreadId;
        }
    }
}
