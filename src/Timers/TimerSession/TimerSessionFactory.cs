/*
 * Singleton that creates a new TimerSession bound to the given dispatcher; DispatcherTimer calls
 * it on every Start.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Timers.TimerSession
{
    [Export(InstanceKind.Singleton, typeof(ITimerSessionFactory))]
    public sealed class TimerSessionFactory : ITimerSessionFactory
    {
        public ITimerSession Create(IThreadDispatcher threadDispatcher)
        {
            return new TimerSession(threadDispatcher);
        }
    }
}
