/*
 * Singleton producing UI-thread dispatcher timers. Each gets the requested schedule mode and is
 * registered with the DispatcherTimerFactory base, which disposes all still-registered timers when
 * the factory is disposed. The overload with onTick also applies interval, handler and priority,
 * and starts the timer only when started is true.
 */
using System;
using Core.Container;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.Timer;
using Core.Tools.Timers.TimerSession;
using JetBrains.Annotations;

namespace Core.Tools.Timers.PowerConsumingTimer
{
    [Export(InstanceKind.Singleton, typeof(IPowerConsumingUIThreadTimerFactory))]
    public sealed class PowerConsumingUIThreadTimerFactory : DispatcherTimerFactory, IPowerConsumingUIThreadTimerFactory
    {
        private readonly IUIThreadDispatcher _threadDispatcher;
        /// <summary>
        /// Value is taken inside Create, so the system timer and session factories are first
        /// resolved when a timer is built.
        /// </summary>
        private readonly Lazy<ISystemTimersFactory> _systemTimersFactoryLazy;
        private readonly Lazy<ITimerSessionFactory> _timerSessionFactoryLazy;

        public PowerConsumingUIThreadTimerFactory(IUIThreadDispatcher threadDispatcher,
                                                  Lazy<ISystemTimersFactory> systemTimersFactoryLazy,
                                                  Lazy<ITimerSessionFactory> timerSessionFactoryLazy)
        {
            _threadDispatcher = threadDispatcher;
            _systemTimersFactoryLazy = systemTimersFactoryLazy;
            _timerSessionFactoryLazy = timerSessionFactoryLazy;
        }

        public IPowerConsumingUIThreadTimer Create(
            ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
        {
            var timer = new PowerConsumingUIThreadTimer(_threadDispatcher, _systemTimersFactoryLazy.Value, _timerSessionFactoryLazy.Value);
            timer.ScheduleMode = scheduleMode;
            // Registering hooks the timer's Disposed event, which removes it from the factory's
            // set once the timer is disposed.
            RegisterTimer(timer);
            return timer;
        }

        public IPowerConsumingUIThreadTimer Create(Action onTick, TimeSpan interval,
                   bool started = false, TimerPriority priority = TimerPriority.Normal,
                   ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
        {
            var timer = Create(scheduleMode);
            timer.Interval = interval;
            timer.Tick += onTick;
            timer.Priority = priority;

            // Start runs after Interval and Priority are set, so the timer is armed once with its
            // final settings.
            if (started)
                timer.Start();

            return timer;
        }
    }
}
