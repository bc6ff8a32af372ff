/*
 * A main-thread timer that can be started and stopped, with adjustable interval and priority, and
 * that raises Tick.
 */
namespace Core.Tools.Timers.ActiveStateMainThreadTimer;

public interface IActiveStateMainThreadTimer : IDisposable
{
    TimeSpan Interval { get; set; }
    bool IsStarted { get; }
    TimerPriority Priority { get; set; }
    
    void Start();
    void Stop();
    
    event Action Tick;
}
