/*
 * Creates deferred events from a delay, or from a minimum delay and a maximum scheduled tick
 * count, with an optional timer priority.
 */
using Core.Tools.Timers;

namespace Core.Tools.Timers.DeferredEvent;

public interface IDeferredEventsFactory
{
    IDeferredEvent Create(TimeSpan minDelay, int maxScheduledTickCount);
    IDeferredEvent Create(TimeSpan delay);
    IDeferredEvent Create(TimeSpan minDelay, int maxScheduledTickCount, TimerPriority timerPriority);
}
