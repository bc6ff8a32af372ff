/*
 * Creates a UI-thread timer from the factory and applies interval, handler and priority in one
 * call, starting it last and only when started is true.
 */
using System;

namespace Core.Tools.Timers.UIThreadTimer
{
    public static class UITimerFactoryExtensions
    {
        public static IUIThreadTimer CreateUIThreadTimer(this IUIThreadTimerFactory timerFactory, Action onTick, TimeSpan interval,
                                                         bool started = false, TimerPriority priority = TimerPriority.Normal)
        {
            var uiThreadTimer = timerFactory.Create();
            uiThreadTimer.Interval = interval;
            uiThreadTimer.Tick += onTick;
            uiThreadTimer.Priority = priority;

            if (started)
                uiThreadTimer.Start();

            return uiThreadTimer;
        }
    }
}
