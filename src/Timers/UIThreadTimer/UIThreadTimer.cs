/*
 * A DispatcherTimer built on the UI-thread dispatcher with no added behavior; UIThreadTimerFactory
 * creates it, fixes its schedule mode and tracks it.
 */
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.TimerSession;

namespace Core.Tools.Timers.UIThreadTimer
{
    public class UIThreadTimer : DispatcherTimer, IUIThreadTimer
    {
        public UIThreadTimer(IUIThreadDispatcher threadDispatcher,
                             ISystemTimersFactory systemTimersFactory,
                             ITimerSessionFactory timerSessionFactory)
            : base(threadDispatcher, systemTimersFactory, timerSessionFactory)
        {
        }
    }
}
