/*
 * A session lasts for one run of a DispatcherTimer. It queues ticks on the dispatcher at the given
 * priority, and after Dispose any tick still queued returns without raising.
 */
using System;
using System.Threading;
using Core.Tools.Extensions;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Timers.TimerSession
{
    public class TimerSession : ITimerSession
    {
        private readonly IThreadDispatcher _threadDispatcher;

        private bool _isDisposed;

        public TimerSession(IThreadDispatcher threadDispatcher)
        {
            _threadDispatcher = threadDispatcher;
        }

        public event Action Tick;

        public void RaiseTickPostponed(TimerPriority priority)
        {
            // No cancellation token is used; the disposed flag is what silences queued ticks.
            _threadDispatcher.ExecuteAsync(RaiseTick, "Timer Tick Happened", priority.ToDispatcherPriority(), CancellationToken.None);
        }

        private void RaiseTick()
        {
            if (_isDisposed) return;
            Tick.Raise();
        }

        public void Dispose()
        {
            _isDisposed = true;
        }
    }
}
