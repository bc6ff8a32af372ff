/*
 * Base for the timer factories: each created timer is kept in a set until it raises Disposed, and
 * disposing the factory disposes every timer still in the set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Tools.Timers.Timer
{
    public abstract class DispatcherTimerFactory : IDisposable
    {
        private readonly object _lockObject = new object();
        private readonly HashSet<IDispatcherTimer> _timers = new HashSet<IDispatcherTimer>();

        protected void RegisterTimer(IDispatcherTimer dispatcherTimer)
        {
            lock (_lockObject)
            {
                _timers.Add(dispatcherTimer);
                dispatcherTimer.Disposed += OnTimerDisposed;
            }
        }

        private void OnTimerDisposed(DispatcherTimer dispatcherTimer)
        {
            lock (_lockObject)
            {
                dispatcherTimer.Disposed -= OnTimerDisposed;
                _timers.Remove(dispatcherTimer);
            }
        }

        public void Dispose()
        {
            IDispatcherTimer[] disposables;
            lock (_lockObject)
            {
                // Disposing a timer raises Disposed, whose handler removes it from _timers;
                // looping over a copy taken under the lock keeps that removal from changing the
                // set being iterated.
                disposables = _timers.ToArray();
                _timers.Clear();
            }
            foreach (var disposable in disposables)
            {
                disposable.Dispose();
            }
        }
    }
}
