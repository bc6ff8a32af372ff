/*
 * Schedules named actions, or functions that return a value, onto a dispatcher at a chosen
 * priority and returns tasks for them. Cancellation comes either as a system CancellationToken or
 * as the library's public token. The TryExecuteSyncOrSchedule overloads may run the action at once
 * rather than scheduling it, and the overload that takes the public token has no priority
 * parameter.
 */
using Core.Tools.Cancellation;

namespace Core.Tools.Threading.Dispatcher;

public interface IThreadDispatcher
{
    Task ExecuteAsync(Action actionToExecute, string actionName, DispatcherPriority priority, CancellationToken cancellationToken);
    Task<TValue> ExecuteAsync<TValue>(Func<TValue> funcToExecute, string actionName, DispatcherPriority priority, CancellationToken cancellationToken);
    Task ExecuteAsync(Action actionToExecute, string actionName, DispatcherPriority priority, IPublicCancellationToken cancellationToken);
    
    Task TryExecuteSyncOrSchedule(Action actionToExecute, string actionName, IPublicCancellationToken cancellationToken);
    Task TryExecuteSyncOrSchedule(Action actionToExecute, string actionName, DispatcherPriority priority, CancellationToken cancellationToken);
    
}
