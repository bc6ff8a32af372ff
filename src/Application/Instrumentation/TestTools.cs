/*
 * Holds global QA switches. Initialize must run first, because reading AreEnabled or calling
 * Assert before it throws NotInitializedException. Assert throws only when the tools are enabled
 * and the condition is false.
 */
using Core.Tools.Exceptions;

namespace Core.Tools.Application.Instrumentation
{
    // QA specific class with tools methods
    public static class TestTools
    {
        private static bool _webDevEnabled;
        
        private static bool _initialized;
        private static bool _enabled;

        public static bool AreEnabled
        {
            get
            {
                ThrowExceptionIfNotInitialized();

                return _enabled;
            }
            private set => _enabled = value;
        }

        public static bool WebDevEnabled
        {
            get => _webDevEnabled;
            set
            {
                // The setter reads AreEnabled, so setting this before Initialize throws. While the
                // tools are disabled, the assignment is ignored.
                if (AreEnabled)
                    _webDevEnabled = value;
            }
        }
        
        /// <summary>
        /// Nothing stops a second call, so a later call changes the enabled flag.
        /// </summary>
        public static void Initialize(bool areEnabled)
        {
            AreEnabled = areEnabled;
            _initialized = true;
        }

        /// <summary>
        /// Throws exception only in case when condition = false and <see cref="AreEnabled"/> = true
        /// </summary>
        /// <param name="condition"> False is a problem, throws exception </param>
        public static void Assert(bool condition, string message)
        {
            ThrowExceptionIfNotInitialized();
            
            if (!AreEnabled)
                return;

            if (!condition)
                throw new FailOnlyIfTestToolsEnabledException(message);
        }

        private static void ThrowExceptionIfNotInitialized()
        {
            if (!_initialized) 
                throw new NotInitializedException("TestTools are not initialized");
        }
    }
}
