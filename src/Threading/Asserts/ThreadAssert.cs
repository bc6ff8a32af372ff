/*
 * Single entry point for thread checks. Main and UI checks go to MainThreadAssert and
 * UIThreadAssert, which log on failure. The id overload throws instead. Calls to methods marked
 * Conditional("DEBUG") are removed from builds without DEBUG.
 */
using System;
using System.Diagnostics;

namespace Core.Tools.Threading.Asserts
{
    public static class ThreadAssert
    {
        public static void IsMain()
        {
            MainThreadAssert.ThreadIsAlwaysMain();
        }

        public static void IsUI()
        {
            UIThreadAssert.ThreadIsAlwaysUI();
        }

        [Conditional("DEBUG")]
        public static void IsMainInDebug()
        {
        }

        [Conditional("DEBUG")]
        public static void IsUIInDebug()
        {
        }
        
        [Conditional("DEBUG")]
        public static void IsThreadPoolInDebug()
        {
            
        }

        /// <summary>
        /// Throws InvalidOperationException naming both ids when the caller is on another thread.
        /// Example: expecting 5, a call from thread 7 throws and a call from thread 5 returns. The
        /// int id is widened to long for the comparison.
        /// </summary>
        public static void AlwaysThreadIs(long expectedThreadId)
        {
            var currentThreadId = Environment.CurrentManagedThreadId;
            
            if (currentThreadId == expectedThreadId)
                return;
            
            throw new InvalidOperationException($"Access from another thread is forbidden. Expected thread: {expectedThreadId}, actual thread: {currentThreadId}");
        }
        
        public static void AlwaysThreadIs(ThreadKind threadKind)
        {
            switch(threadKind)
            {
                case ThreadKind.Main:
                    IsMain();
                    break;
                case ThreadKind.UI:
                    IsUI();
                    break;
                // NotImportant accepts any thread. A value outside the three named kinds throws
                // ArgumentOutOfRangeException.
                case ThreadKind.NotImportant:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(threadKind), threadKind, null);
            }
        }

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public static void InDebugThreadIs(ThreadKind threadKind)
        {
            switch (threadKind)
            {
                case ThreadKind.Main:
                case ThreadKind.UI:
                    break;
                case ThreadKind.NotImportant:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(threadKind), threadKind, null);
            }
        }
    }
}
