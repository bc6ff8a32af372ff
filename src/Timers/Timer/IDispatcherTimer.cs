/*
 * A dispatcher timer that can be started and stopped, with priority, interval and schedule mode;
 * it raises Tick, and raises Disposed with a DispatcherTimer.
 */
namespace Core.Tools.Timers.Timer;

public interface IDispatcherTimer : IDisposable
{
    TimerPriority Priority { get; set; }
    TimeSpan Interval { get; set; }
    bool IsStarted { get; }
    ScheduleMode ScheduleMode { get; set; }

    void Start();
    void Stop();

    event Action Tick;
    event Action<DispatcherTimer> Disposed;
}
