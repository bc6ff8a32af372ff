/*
 * Binds the shared dispatcher statistics logger to the UI-thread dispatcher's events. It is
 * registered as one shared instance, so the UI dispatcher gets its own periodic log line.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.ActiveStateMainThreadTimer;

namespace Core.Tools.Threading.Monitoring;

[Export(InstanceKind.SingleInstance)]
public class UIThreadDispatcherEventsLogCounter : ThreadDispatcherEventsLogCounter
{
    public UIThreadDispatcherEventsLogCounter(
        IActiveStateMainThreadTimerFactory timerFactory,
        IUIThreadDispatcherEvents threadDispatcherEvents)
        : base(timerFactory, threadDispatcherEvents)
    {
    }
}
