/*
 * Creates throttled events; by default the first raise is not immediate and the priority is Low.
 */
namespace Core.Tools.Timers.EventWithThrottling;

public interface IEventWithThrottlingFactory
{
    IEventWithThrottling Create(TimeSpan throttlingInterval, bool raiseFirstTimeImmediately = false, TimerPriority priority = TimerPriority.Low);
}
