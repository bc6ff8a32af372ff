/*
 * Builds an active-state main-thread timer from the factory in one call: the chosen schedule mode,
 * interval and tick handler are applied, and the timer is started only when started is true;
 * priority is not set here.
 */
using System;

namespace Core.Tools.Timers.ActiveStateMainThreadTimer
{
    public static class ActiveStateTimerFactoryExtensions
    {
        public static IActiveStateMainThreadTimer CreateActiveStateMainThreadTimer(this IActiveStateMainThreadTimerFactory timerFactory, Action onTick,
                                                                                   TimeSpan interval,
                                                                                   bool started = false, ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
        {
            var timer = timerFactory.Create(scheduleMode);
            timer.Interval = interval;
            timer.Tick += onTick;

            if (started)
                timer.Start();

            return timer;
        }
    }
}
