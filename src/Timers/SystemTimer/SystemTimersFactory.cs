/*
 * Singleton that returns a new SystemTimerWrapper per call; dueTime and period are milliseconds,
 * and -1 disables either.
 */
using System;
using Core.Container;

namespace Core.Tools.Timers.SystemTimer
{
    [Export(InstanceKind.Singleton, typeof(ISystemTimersFactory))]
    public sealed class SystemTimersFactory : ISystemTimersFactory
    {
        public ISystemTimer Create(Action callback, int dueTime, int period)
        {
            return new SystemTimerWrapper(callback, dueTime, period);
        }
    }
}
