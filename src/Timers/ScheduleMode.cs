/*
 * Sets whether ticks wait for the handler to finish before the next one is scheduled.
 */
namespace Core.Tools.Timers;

public enum ScheduleMode
{
    DoNotWaitForHandlerCompletion,
    WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks
}
