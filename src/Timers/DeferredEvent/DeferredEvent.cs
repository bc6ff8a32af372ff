/*
 * Defers a burst of RaiseIfNeeded calls into one Raised event, fired from a main-thread timer
 * tick. Each request bumps a pending count and starts the timer if it is idle. OnTick raises at
 * once when one request is pending, and keeps waiting while more requests arrive, up to the
 * maximum scheduled tick count. After enough ticks with nothing pending it stops the timer.
 */
using System;
using Core.Tools.Application.Instrumentation;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using Core.Tools.Timers.PowerConsumingTimer;

namespace Core.Tools.Timers.DeferredEvent
{
    public class DeferredEvent : IDeferredEvent
    {
        private static readonly ILogger _logger = LoggerFactory.GetClassLogger("DeferredEvent");

        /// <summary>
        /// Number of ticks with no pending request allowed before the timer is stopped.
        /// </summary>
        private readonly Int32 _maxIdleTick;
        private readonly Int32 _maxScheduledTickCount;
        private readonly IPowerConsumingMainThreadTimer _timer;
        private Boolean _isDisposed;
        private String _stackTrace;
        /// <summary>
        /// Ticks since the last raise or stop; compared against both limits.
        /// </summary>
        private Int32 _timerTickCount;
        /// <summary>
        /// Requests since the last raise; zero means nothing is pending.
        /// </summary>
        private Int32 _wasRaiseScheduledCount;

        public DeferredEvent(TimeSpan minDelay, Int32 maxScheduledTickCount, Int32 maxIdleTick, TimerPriority timerPriority, IPowerConsumingMainThreadTimerFactory timerFactory)
        {
            _maxScheduledTickCount = maxScheduledTickCount;
            _maxIdleTick = maxIdleTick;
            _timer = timerFactory.Create(ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
            _timer.Priority = timerPriority;
            _timer.Interval = minDelay;
            _timer.Tick += OnTick;
        }

        public event Action Raised;

        public void RaiseIfNeeded()
        {
            if (_isDisposed)
            {
                if (TestTools.AreEnabled)
                {
                    _logger.Warn("[XT-11578] Dispose stacktrace:\r\n" + _stackTrace);
                    _logger.Warn("[XT-11578] Current stacktrace:\r\n" + Environment.StackTrace);
                    _logger.Error("[XT-11578] Investigate ObjectDisposedException.", false);
                }
                return;
            }

            _wasRaiseScheduledCount++;

            // A running timer picks the request up on its next tick.
            if (_timer.IsStarted)
                return;

            _timer.Start();
        }

        private void OnTick()
        {
            _timerTickCount++;

            // Example with a max scheduled tick count of 3 and two requests before every tick:
            // ticks 1 and 2 see a count of 2 and fall back to 1, and tick 3 reaches the limit and
            // raises.
            switch (_wasRaiseScheduledCount)
            {
                case 0:
                    if (_timerTickCount >= _maxIdleTick)
                        StopTimer();
                    break;
                case 1:
                    DoRaise();
                    break;
                // Falling back to one pending request means the next tick raises unless further
                // requests push the count up again.
                default:
                    if (_timerTickCount >= _maxScheduledTickCount)
                        DoRaise();
                    else
                        _wasRaiseScheduledCount = 1;
                    break;
            }
        }

        private void DoRaise()
        {
            _wasRaiseScheduledCount = 0;
            _timerTickCount = 0;
            Raised.Raise();
        }

        private void StopTimer()
        {
            if (!_timer.IsStarted)
                return;

            _timer.Stop();
            _timerTickCount = 0;
        }

        public void Dispose()
        {
            _isDisposed = true;

            // Kept so a later RaiseIfNeeded can log where the event was disposed when test tools
            // are enabled.
            if (TestTools.AreEnabled)
                _stackTrace = Environment.StackTrace;

            _timer.Tick -= OnTick;
            _timer?.Dispose();
        }
    }
}
