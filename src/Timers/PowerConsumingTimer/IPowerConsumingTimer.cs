/*
 * Factories for dispatcher timers bound to the main thread or to the UI thread. Each factory has a
 * plain Create that takes only a schedule mode, and a Create that also wires a tick handler, an
 * interval, an initial started state and a priority. The two timer interfaces add no members to
 * IDispatcherTimer, so they differ only by type.
 */
using Core.Tools.Timers.Timer;

namespace Core.Tools.Timers.PowerConsumingTimer;

public interface IPowerConsumingMainThreadTimerFactory
{
    IPowerConsumingMainThreadTimer Create(ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);

    /// <summary>
    /// Defaults: not started, Normal priority, and the schedule mode that waits for the handler to
    /// finish.
    /// </summary>
    IPowerConsumingMainThreadTimer Create(Action onTick,
        TimeSpan interval,
        bool started = false,
        TimerPriority priority = TimerPriority.Normal,
        ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
}

public interface IPowerConsumingUIThreadTimerFactory
{
    IPowerConsumingUIThreadTimer Create(ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);

    IPowerConsumingUIThreadTimer Create(Action onTick,
        TimeSpan interval,
        bool started = false,
        TimerPriority priority = TimerPriority.Normal,
        ScheduleMode scheduleMode = ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
}

public interface IPowerConsumingMainThreadTimer : IDispatcherTimer
{
}

public interface IPowerConsumingUIThreadTimer : IDispatcherTimer
{
}
