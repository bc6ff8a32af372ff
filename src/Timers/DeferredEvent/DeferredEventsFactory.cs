/*
 * Singleton that creates DeferredEvent instances on the shared power-consuming main-thread timer
 * factory, filling unset options with Normal priority and a maximum scheduled tick count of 1.
 */
using System;
using Core.Container;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Core.Tools.Timers.DeferredEvent
{
    [Export(InstanceKind.Singleton, typeof(IDeferredEventsFactory))]
    public class DeferredEventsFactory : IDeferredEventsFactory
    {
        /// <summary>
        /// Every event from this factory stops its timer after 10 idle ticks.
        /// </summary>
        public const Int32 MaxIdleTick = 10;

        private readonly IPowerConsumingMainThreadTimerFactory _timerFactory;

        public DeferredEventsFactory(IPowerConsumingMainThreadTimerFactory timerFactory)
        {
            _timerFactory = timerFactory;
        }

        public IDeferredEvent Create(TimeSpan minDelay, Int32 maxScheduledTickCount)
        {
            return Create(minDelay, maxScheduledTickCount, TimerPriority.Normal);
        }

        public IDeferredEvent Create(TimeSpan delay)
        {
            // With a count of 1, every tick that finds a request raises at once.
            return Create(delay, 1);
        }

        public IDeferredEvent Create(TimeSpan minDelay, Int32 maxScheduledTickCount, TimerPriority timerPriority)
        {
            return new DeferredEvent(minDelay, maxScheduledTickCount, MaxIdleTick, timerPriority, _timerFactory);
        }
    }
}
