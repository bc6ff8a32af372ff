/*
 * Static checks that code runs, or does not run, on the UI thread, with its own strategy and flag
 * in the same pattern as MainThreadAssert. Initialize must be called first: before it, the
 * always-on check only logs and the debug-only "not UI" check throws. A thread mismatch in the
 * always-on check logs the stack trace and a developer error rather than throwing.
 */
using System;
using System.Diagnostics;
using Core.Tools.Application.Instrumentation.Log;

namespace Core.Tools.Threading.Asserts
{
    public static class UIThreadAssert
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(UIThreadAssert));
        
        private static volatile bool _initialized;
        
        private static ICheckThreadStrategy _checkThreadStrategy;

        internal static void ThreadIsAlwaysUI()
        {
            AssertThreadIsUI();
        }

        [Conditional("DEBUG")]
        internal static void ThreadIsUIInDebug()
        {
            AssertThreadIsUI();
        }

        private static void AssertThreadIsUI()
        {
            if(!_initialized)
            {
                _logger.Info(Environment.StackTrace);
                _logger.Error("UIThreadAssert is not initialized yet", false);

                return;
            }

            if(_checkThreadStrategy.IsCurrentThreadValid())
                return;

            _logger.Info(Environment.StackTrace);
            _logger.DevError("Thread is not UIThread");
        }

        public static void Initialize(ICheckThreadStrategy checkThreadStrategy)
        {
            // The strategy is written before the volatile flag, so a reader that sees _initialized
            // as true also sees the strategy.
            _checkThreadStrategy = checkThreadStrategy;
            _initialized = true;
        }

        [Conditional("DEBUG")]
        public static void ThreadIsNotUIInDebug()
        {
            if(!_initialized)
            {
                if(Debugger.IsAttached)
                    Debugger.Break();
                
                throw new InvalidOperationException("UIThreadAssert is not initialized yet");
            }
            
            // A non-UI thread passes; only the UI thread reaches the throw.
            if(!_checkThreadStrategy.IsCurrentThreadValid())
                return;

            if (Debugger.IsAttached)
                Debugger.Break();
            
            throw new InvalidOperationException("Thread is UIThread but shouldn't be");
        }
    }
}
