/*
 * Creates threading timers for a callback, with a delay and an optional repeat period.
 */
namespace Core.Tools.Time;

public interface ITimerFactory
{
    IThreadingTimer CreateThreadingTimer(Action callback, int delay);
    IThreadingTimer CreateThreadingTimer(Action callback, int delay, int period);
}
