/*
 * Raises Tick on a dispatcher's thread, driven by a thread-pool System.Threading timer. A fire
 * runs OnTimer, which posts to the current session, and the session calls OnSessionTick on the
 * dispatcher to raise Tick. Each Start opens a new session and each Stop disposes it, so ticks
 * posted before a Stop are dropped. In WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks
 * mode the system timer pauses at each fire and is rearmed once the handlers return.
 */
using System;
using JetBrains.Annotations;
using Core.Tools.Extensions;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Timers.SystemTimer;
using Core.Tools.Timers.TimerSession;

namespace Core.Tools.Timers.Timer
{
    public class DispatcherTimer : IDispatcherTimer
    {
        /// <summary>
        /// Guards IsStarted, _session and the arming of _systemTimer across callers, the
        /// pool-thread callback and the dispatcher callback; Monitor locks are reentrant, so nested
        /// Stop and Start calls under it succeed.
        /// </summary>
        private readonly object _lockObject = new object();

        private readonly ISystemTimer _systemTimer;
        private readonly IThreadDispatcher _threadDispatcher;
        private readonly ITimerSessionFactory _timerSessionFactory;

        private TimeSpan _interval;
        private bool _isDisposed;

        private TimerPriority _priority;
        private ITimerSession _session;

        protected DispatcherTimer([NotNull] IThreadDispatcher threadDispatcher,
                                  [NotNull] ISystemTimersFactory systemTimersFactory,
                                  [NotNull] ITimerSessionFactory timerSessionFactory)
        {
            _threadDispatcher = threadDispatcher;
            _timerSessionFactory = timerSessionFactory;
            // Created disabled; Start arms it.
            _systemTimer = systemTimersFactory.Create(OnTimer, Timeout.Infinite, Timeout.Infinite);
        }

        public bool IsStarted { get; private set; }

        public TimerPriority Priority
        {
            get => _priority;
            set
            {
                lock (_lockObject)
                {
                    _priority = value;
                    // A started timer is stopped and restarted: a fresh session drops any tick
                    // still queued, and the countdown restarts at a full interval.
                    RestartIfStarted();
                }
            }
        }

        public TimeSpan Interval
        {
            get => _interval;
            set
            {
                lock (_lockObject)
                {
                    // The allowed range is -1 ms (disabled) up to just under uint.MaxValue ms,
                    // about 49.7 days.
                    if (value.TotalMilliseconds >= uint.MaxValue)
                        throw new ArgumentOutOfRangeException($"{nameof(Interval)} is too large. Value must be less that {uint.MaxValue} milliseconds");

                    if (value.TotalMilliseconds < -1)
                        throw new ArgumentOutOfRangeException("Interval must be either non-negative and less than or equal to uint.MaxValue or -1");

                    // An unchanged value returns early, so it does not restart a running
                    // countdown.
                    if (_interval == value)
                        return;

                    _interval = value;
                    RestartIfStarted();
                }
            }
        }

        public ScheduleMode ScheduleMode { get; set; }

        public event Action<DispatcherTimer> Disposed;

        public event Action Tick;

        public void Start()
        {
            lock (_lockObject)
            {
                if (IsStarted)
                    return;
                IsStarted = true;

                // Every start gets its own session, so ticks queued by the previous, disposed one
                // are never raised.
                _session = _timerSessionFactory.Create(_threadDispatcher);
                _session.Tick += OnSessionTick;

                StartThreadingTimer();
            }
        }

        public void Stop()
        {
            lock (_lockObject)
            {
                if (!IsStarted)
                    return;

                _session.Tick -= OnSessionTick;
                _session.Dispose();

                IsStarted = false;

                StopThreadingTimer();
            }
        }

        private void RestartIfStarted()
        {
            if (!IsStarted)
                return;

            Stop();
            Start();
        }

        private void StopThreadingTimer()
        {
            _systemTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void StartThreadingTimer()
        {
            _systemTimer.Change(Interval, Interval);
        }

        private void OnTimer()
        {
            lock (_lockObject)
            {
                // A fire that raced with Stop finds IsStarted false and is ignored.
                if (!IsStarted)
                    return;

                if (ScheduleMode == ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks)
                {
                    // Pausing keeps further fires from piling up while this tick waits for the
                    // dispatcher; OnSessionTick rearms it.
                    StopThreadingTimer();
                }

                _session.RaiseTickPostponed(Priority);
            }
        }

        private void OnSessionTick()
        {
            lock (_lockObject)
            {
                if (!IsStarted)
                    return;

                Tick.Raise();

                // IsStarted is checked again because a handler may have stopped the timer.
                // Example: with a 100 ms interval, the next fire comes 100 ms after the handlers
                // return, however long they took.
                if (ScheduleMode == ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks && IsStarted)
                {
                    StartThreadingTimer();
                }
            }
        }

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;
            Stop();
            _systemTimer.Dispose();
            // Dropping subscribers stops the timer from holding their targets, and Disposed then
            // lets the factory forget it.
            Tick = null;
            Disposed.Raise(this);
        }
    }
}
