/*
 * Static checks that code runs, or does not run, on the main thread, decided by a strategy
 * installed once through Initialize. Before Initialize, the always-on check logs an error and
 * returns, while the debug-only "not main" check breaks into an attached debugger and throws. A
 * failed main-thread check only logs the stack trace and a developer error; it does not throw.
 */
using System;
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log;

namespace Core.Tools.Threading.Asserts
{
    public static class MainThreadAssert
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(MainThreadAssert));
        
        private static ICheckThreadStrategy _checkThreadStrategy;
        private static volatile bool _initialized;
        
        internal static void ThreadIsAlwaysMain()
        {
            AssertThreadIsMain();
        }
        
        /// <summary>
        /// Reads the strategy without checking _initialized, so Initialize must have run first.
        /// </summary>
        public static bool IsMainThread()
        {
            return _checkThreadStrategy.IsCurrentThreadValid();
        }
        
        /// <summary>
        /// Calls to this method are removed at compile time unless DEBUG is defined where they are
        /// made.
        /// </summary>
        [Conditional("DEBUG")]
        internal static void ThreadIsMainInDebug()
        {
            AssertThreadIsMain();
        }

        private static void AssertThreadIsMain()
        {
            if(!_initialized)
            {
                _logger.Info(Environment.StackTrace);
                _logger.Error("MainThreadAssert is not initialized yet", false);

                return;
            }
            
            if(_checkThreadStrategy.IsCurrentThreadValid())
                return;

            _logger.Info(Environment.StackTrace);
            _logger.DevError("Thread is not MainThread");
        }

        public static void Initialize(ICheckThreadStrategy checkThreadStrategy)
        {
            // The strategy is set before the flag, so a concurrent reader that sees _initialized
            // true also sees the strategy.
            _checkThreadStrategy = checkThreadStrategy;
            _initialized = true;
        }

        [Conditional("DEBUG")]
        public static void ThreadIsNotMainInDebug()
        {
            if(!_initialized)
            {
                if(Debugger.IsAttached)
                    Debugger.Break();
                
                throw new InvalidOperationException("MainThreadAssert is not initialized yet");
            }
            
            // The check passes when the thread is not main; only the main thread falls through to
            // the throw.
            if(!_checkThreadStrategy.IsCurrentThreadValid())
                return;

            if (Debugger.IsAttached)
                Debugger.Break();
            
            throw new InvalidOperationException("Thread is MainThread but shouldn't be");
        }
    }
}
