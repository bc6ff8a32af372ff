/*
 * A disposable event whose RaiseIfNeeded requests lead to Raised.
 */
namespace Core.Tools.Timers.DeferredEvent;

public interface IDeferredEvent : IDisposable
{
    event Action Raised;
    
    void RaiseIfNeeded();
}
