/*
 * A DispatcherTimer whose ticks are delivered through the UI-thread dispatcher; it adds no
 * behavior and is exported as transient under both IDispatcherTimer and
 * IPowerConsumingUIThreadTimer.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.TimerSession;
using JetBrains.Annotations;

namespace Core.Tools.Timers.PowerConsumingTimer
{
    [Export(InstanceKind.Transient, typeof(IDispatcherTimer), typeof(IPowerConsumingUIThreadTimer))]
    public class PowerConsumingUIThreadTimer : DispatcherTimer, IPowerConsumingUIThreadTimer
    {
        public PowerConsumingUIThreadTimer(
            IUIThreadDispatcher uiThreadDispatcher,
            ISystemTimersFactory systemTimersFactory,
            ITimerSessionFactory timerSessionFactory)
            : base(uiThreadDispatcher, systemTimersFactory, timerSessionFactory)
        {
        }
    }
}
