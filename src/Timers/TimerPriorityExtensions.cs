/*
 * Maps TimerPriority to the dispatcher's priority: Normal becomes Middle, while High and Low keep
 * their names. Any other value, such as an undefined cast integer, throws
 * ArgumentOutOfRangeException.
 */
using System;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Timers
{
    public static class TimerPriorityExtensions
    {
        public static DispatcherPriority ToDispatcherPriority(this TimerPriority priority)
        {
            switch (priority)
            {
                case TimerPriority.Normal: return DispatcherPriority.Middle;
                case TimerPriority.High: return DispatcherPriority.High;
                case TimerPriority.Low: return DispatcherPriority.Low;
                default:
                    throw new ArgumentOutOfRangeException("priority", priority, null);
            }
        }
    }
}
