/*
 * Adapts System.Threading.Timer to ISystemTimer: the callback runs on a thread-pool thread with
 * its state argument ignored, and Change and Dispose pass straight through, with -1
 * (Timeout.Infinite) disabling a due time or period.
 */
using System;
using System.Threading;

namespace Core.Tools.Timers.SystemTimer
{
    public class SystemTimerWrapper : ISystemTimer
    {
        private readonly global::System.Threading.Timer _timer;

        public SystemTimerWrapper(Action callback, int dueTime, int period)
        {
            _timer = new global::System.Threading.Timer(_ => callback(), null, dueTime, period);
        }

        public bool Change(int dueTime, int period)
        {
            return _timer.Change(dueTime, period);
        }

        public bool Change(TimeSpan dueTime, TimeSpan period)
        {
            return _timer.Change(dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
