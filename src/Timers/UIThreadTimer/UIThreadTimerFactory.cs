/*
 * Singleton creating UIThreadTimer instances from dependencies injected directly, not lazily.
 * Every timer uses the WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks mode and is
 * registered, so disposing the factory disposes it.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.TimerSession;

namespace Core.Tools.Timers.UIThreadTimer
{
    [Export(InstanceKind.Singleton, typeof(IUIThreadTimerFactory))]
    public class UIThreadTimerFactory : DispatcherTimerFactory, IUIThreadTimerFactory
    {
        private readonly ISystemTimersFactory _systemTimersFactory;
        private readonly IUIThreadDispatcher _threadDispatcher;
        private readonly ITimerSessionFactory _timerSessionFactory;

        public UIThreadTimerFactory(IUIThreadDispatcher threadDispatcher,
                                    ISystemTimersFactory systemTimersFactory,
                                    ITimerSessionFactory timerSessionFactory)
        {
            _threadDispatcher = threadDispatcher;
            _systemTimersFactory = systemTimersFactory;
            _timerSessionFactory = timerSessionFactory;
        }

        public IUIThreadTimer Create()
        {
            var uiThreadTimer = new UIThreadTimer(_threadDispatcher, _systemTimersFactory, _timerSessionFactory);
            // Callers cannot pick the schedule mode here, so the next fire is always timed from
            // when the tick handlers finish.
            uiThreadTimer.ScheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks;
            // Registration hooks Disposed, so a timer the caller disposes leaves the factory's
            // set.
            RegisterTimer(uiThreadTimer);
            return uiThreadTimer;
        }
    }
}
