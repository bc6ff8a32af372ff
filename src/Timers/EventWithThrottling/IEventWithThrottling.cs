/*
 * A Raised event fired through RaiseIfNeeded, governed by an adjustable throttling interval.
 */
namespace Core.Tools.Timers.EventWithThrottling;

public interface IEventWithThrottling : IDisposable
{
    TimeSpan ThrottlingInterval { get; set; }
    event Action Raised;
    
    void RaiseIfNeeded();
}
