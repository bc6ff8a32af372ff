// Stand-in for the platform's main- and UI-thread loops, which the app hands to the library:
// each executor owns one dedicated thread that runs the queued actions in order.
using System.Collections.Concurrent;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Threading.Dispatcher;

namespace AppStubs;

public abstract class DedicatedThreadExecutor : IThreadExecutor
{
    private readonly BlockingCollection<Action> _actions = new();
    private readonly ILogger _logger;

    protected DedicatedThreadExecutor(string threadName)
    {
        _logger = LoggerFactory.GetClassLogger(threadName);
        var thread = new Thread(Run) { Name = threadName, IsBackground = true };
        thread.Start();
        ThreadId = thread.ManagedThreadId;
    }

    public int? ThreadId { get; }

    public void Execute(Action action, string actionName)
    {
        _actions.Add(action);
    }

    private void Run()
    {
        foreach (var action in _actions.GetConsumingEnumerable())
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                // A platform loop would crash the app here; the stand-in logs and goes on.
                _logger.Error(exception, "Unhandled exception in a queued action");
            }
        }
    }
}

public sealed class MainThreadExecutor() : DedicatedThreadExecutor(ThreadNames.MainThread), IMainThreadExecutor;

public sealed class UIThreadExecutor() : DedicatedThreadExecutor(ThreadNames.UIThread), IUIThreadExecutor;
