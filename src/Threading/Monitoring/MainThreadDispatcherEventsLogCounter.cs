/*
 * Binds the shared dispatcher statistics logger to the main-thread dispatcher's events. It is
 * registered as one shared instance, so a single periodic log stream covers that dispatcher.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.ActiveStateMainThreadTimer;

namespace Core.Tools.Threading.Monitoring;

[Export(InstanceKind.SingleInstance)]
public class MainThreadDispatcherEventsLogCounter : ThreadDispatcherEventsLogCounter
{
    public MainThreadDispatcherEventsLogCounter(
        IActiveStateMainThreadTimerFactory timerFactory,
        IMainThreadDispatcherEvents threadDispatcherEvents)
        : base(timerFactory, threadDispatcherEvents)
    {
    }
}
