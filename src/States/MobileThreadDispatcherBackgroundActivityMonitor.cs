/*
 * Logs a debug line for each action started on the mobile main-thread dispatcher while the
 * application state is not active. The monitor subscribes in its constructor and unsubscribes in
 * Dispose; until Dispose runs, the dispatcher's event keeps this instance reachable.
 */
using System;
using Core.Container;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.States;

[Export(InstanceKind.Singleton, new Type[] { })]
public class MobileThreadDispatcherBackgroundActivityMonitor: IDisposable
{
    private readonly IApplicationState _activeApplicationState;
    private readonly IMobileMainThreadDispatcher _mainThreadDispatcher;
    private static readonly ILogger _logger = LoggerFactory.GetClassLogger(nameof(MobileThreadDispatcherBackgroundActivityMonitor));

    public MobileThreadDispatcherBackgroundActivityMonitor(IMobileMainThreadDispatcher mainThreadDispatcher, IApplicationState activeApplicationState)
    {
        _mainThreadDispatcher = mainThreadDispatcher;
        _activeApplicationState = activeApplicationState;
        _mainThreadDispatcher.Started += OnActionStarted;
    }

    private void OnActionStarted(DispatcherPriority priority, Action action)
    {
        if (_activeApplicationState.IsActive)
            return;
        // action.Target is the delegate's closure or instance object, and it prints as empty for
        // static methods.
        _logger.Debug($"Background activity in {nameof(IMobileMainThreadDispatcher)}, action target: {action.Target}");
    }

    public void Dispose()
    {
        _mainThreadDispatcher.Started -= OnActionStarted;
    }
}
