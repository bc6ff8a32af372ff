/*
 * Throttles Raised so it fires at most once per throttling interval, however often RaiseIfNeeded
 * is called. The first request starts the timer, and raises immediately when configured to. Each
 * later tick raises if a request arrived since the last raise; otherwise it stops the timer, so
 * the next request begins a new cycle.
 */
using System;
using Core.Tools.Extensions;
using Core.Tools.Timers.ActiveStateMainThreadTimer;

namespace Core.Tools.Timers.EventWithThrottling
{
    public class EventWithThrottling : IEventWithThrottling
    {
        private readonly Boolean _raiseFirstTimeImmediately;
        private readonly IActiveStateMainThreadTimer _timer;
        private Boolean _needToRaise;

        public EventWithThrottling(TimeSpan throttlingInterval, TimerPriority priority, Boolean raiseFirstTimeImmediately, IActiveStateMainThreadTimerFactory activeStateMainThreadTimerFactory)
        {
            _raiseFirstTimeImmediately = raiseFirstTimeImmediately;
            _timer = activeStateMainThreadTimerFactory.Create(ScheduleMode.WaitForHandlerCompletionGuarantiesMinIntervalBetweenTicks);
            _timer.Tick += OnTick;
            _timer.Priority = priority;
            _timer.Interval = throttlingInterval;
        }

        public TimeSpan ThrottlingInterval
        {
            set => _timer.Interval = value;
            get => _timer.Interval;
        }

        public event Action Raised;

        public void RaiseIfNeeded()
        {
            // Set even when the timer is already running, so the request is served by the next
            // tick.
            _needToRaise = true;
            if (_timer.IsStarted)
                return;

            _timer.Start();

            // Raise clears the flag, so without a new request the following tick just stops the
            // timer.
            if (_raiseFirstTimeImmediately)
                Raise();
        }

        private void Raise()
        {
            _needToRaise = false;
            Raised.Raise();
        }

        private void OnTick()
        {
            if (_needToRaise)
            {
                Raise();
                return;
            }

            _timer.Stop();
        }

        public void Dispose()
        {
            _timer.Tick -= OnTick;
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
