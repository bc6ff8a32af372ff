/*
 * Exposes the main thread's id as the main-thread executor reports it, read on each access, so it
 * follows that value, null included. DebuggerDisplay shows it in the debugger.
 */
using System.Diagnostics;
using Core.Container;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Threading.Asserts
{
    [Export(InstanceKind.Singleton, typeof(IMainThreadIdProvider))]
    [DebuggerDisplay("MainThreadId = {MainThreadId}")]
    public class MainThreadIdProvider : IMainThreadIdProvider
    {
        private readonly IMainThreadExecutor _mainThreadExecutor;

        public MainThreadIdProvider(IMainThreadExecutor mainThreadExecutor)
        {
            _mainThreadExecutor = mainThreadExecutor;
        }

        public int? MainThreadId => _mainThreadExecutor.ThreadId;
    }
}
