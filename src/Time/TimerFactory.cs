/*
 * Builds IThreadingTimer objects over timers from ISystemTimersFactory. The factory passes the
 * callback, the first delay and the period straight through, and the ThreadingTimer wrapper keeps
 * the period, so a later reschedule needs only a delay.
 */
using Core.Container;
using Core.Tools.Timers.SystemTimer;

namespace Core.Tools.Time;

[Export(InstanceKind.Singleton, typeof(ITimerFactory), typeof(TimerFactory))]
public class TimerFactory : ITimerFactory
{
    private readonly ISystemTimersFactory _systemTimersFactory;

    public TimerFactory(ISystemTimersFactory systemTimersFactory)
    {
        _systemTimersFactory = systemTimersFactory;
    }

    public IThreadingTimer CreateThreadingTimer(Action callback, int delay)
    {
        // Passes Timeout.Infinite (-1) as the period, and ThreadingTimer then reuses that same
        // value on every Change.
        return CreateThreadingTimer(callback, delay, Timeout.Infinite);
    }

    public IThreadingTimer CreateThreadingTimer(Action callback, int delay, int period)
    {
        return new ThreadingTimer(_systemTimersFactory.Create(callback, delay, period), period);
    }
}

/// <summary>
/// Change(delay) keeps the period the timer was created with.
/// </summary>
public class ThreadingTimer : IThreadingTimer
{
    private readonly ISystemTimer _systemTimer;
    private readonly int _period;

    public ThreadingTimer(ISystemTimer systemTimer, int period)
    {
        _systemTimer = systemTimer;
        _period = period;
    }

    public void Change(int delay)
    {
        // For example, a timer created with period 1000 turns Change(200) into
        // _systemTimer.Change(200, 1000).
        _systemTimer.Change(delay, _period);
    }

    public void ChangeToInfinite()
    {
        // Uses infinite for both values whatever _period holds; a later Change(delay) brings the
        // stored period back.
        _systemTimer.Change(Timeout.Infinite, Timeout.Infinite);
    }

    public void Dispose()
    {
        _systemTimer.Dispose();
    }
}
