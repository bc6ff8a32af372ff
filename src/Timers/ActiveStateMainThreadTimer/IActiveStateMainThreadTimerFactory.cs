/*
 * Creates such timers; by default, ticks wait for the handler to complete so a minimum interval is
 * kept.
 */
namespace Core.Tools.Timers.ActiveStateMainThreadTimer;

public interface IActiveStateMainThreadTimerFactory
{
    IActiveStateMainThreadTimer Create(ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
}
