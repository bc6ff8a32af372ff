/*
 * Singleton that builds EventWithThrottling instances, each with its own timer from the shared
 * active-state main-thread timer factory; disposing an instance disposes that timer.
 */
using System;
using Core.Container;
using Core.Tools.Timers.ActiveStateMainThreadTimer;

namespace Core.Tools.Timers.EventWithThrottling
{
    [Export(InstanceKind.Singleton, typeof(IEventWithThrottlingFactory))]
    public class EventWithThrottlingFactory : IEventWithThrottlingFactory
    {
        private readonly IActiveStateMainThreadTimerFactory _activeStateMainThreadTimerFactory;

        public EventWithThrottlingFactory(IActiveStateMainThreadTimerFactory activeStateMainThreadTimerFactory)
        {
            _activeStateMainThreadTimerFactory = activeStateMainThreadTimerFactory;
        }

        public IEventWithThrottling Create(TimeSpan throttlingInterval, Boolean raiseFirstTimeImmediately, TimerPriority priority)
        {
            // The constructor takes priority before the first-time flag, the reverse of this
            // method's order.
            return new EventWithThrottling(throttlingInterval, priority, raiseFirstTimeImmediately, _activeStateMainThreadTimerFactory);
        }
    }
}
