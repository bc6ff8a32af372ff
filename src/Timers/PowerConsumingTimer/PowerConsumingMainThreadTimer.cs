/*
 * A DispatcherTimer whose ticks are delivered through the main-thread dispatcher; it adds no
 * behavior and is exported as transient under both IDispatcherTimer and
 * IPowerConsumingMainThreadTimer.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.TimerSession;

namespace Core.Tools.Timers.PowerConsumingTimer
{
    [Export(InstanceKind.Transient, typeof(IDispatcherTimer), typeof(IPowerConsumingMainThreadTimer))]
    public class PowerConsumingMainThreadTimer : DispatcherTimer, IPowerConsumingMainThreadTimer
    {
        public PowerConsumingMainThreadTimer(
            IMainThreadDispatcher mainThreadDispatcher,
            ISystemTimersFactory systemTimersFactory,
            ITimerSessionFactory timerSessionFactory)
            : base(mainThreadDispatcher, systemTimersFactory, timerSessionFactory)
        {
        }
    }
}
