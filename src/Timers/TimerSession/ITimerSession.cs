/*
 * A disposable session that raises Tick and can request a postponed tick at a chosen priority.
 */
namespace Core.Tools.Timers.TimerSession;

public interface ITimerSession : IDisposable
{
    event Action Tick;
    void RaiseTickPostponed(TimerPriority priority);
}
