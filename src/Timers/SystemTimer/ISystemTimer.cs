/*
 * A disposable timer that is rescheduled with a due time and period, in milliseconds or as
 * TimeSpan values.
 */
namespace Core.Tools.Timers.SystemTimer;

public interface ISystemTimer : IDisposable
{
    bool Change(int dueTime, int period);
    bool Change(TimeSpan dueTime, TimeSpan period);
}
