namespace Core.Tools.Application;

/// <summary>
/// IsInitialized can turn true before InitializedTask continuations run on the caller.
/// </summary>
public interface IAppServicesInitializedTaskProvider
{
    Task InitializedTask { get; }
    bool IsInitialized { get; }

    /// <summary>
    /// Not the same as IsInitialized&#160;— IsInitialized means that services are ready
    /// but the calling thread does not know that until InitializedTask completes
    /// via continuation that can happen after the event&#160;— on the other thread
    /// </summary>
    event Action? InitializedEvent;
    IDisposable LockInitialization();
    void StartInitializing();
}
