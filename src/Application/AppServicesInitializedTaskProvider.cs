/*
 * Tracks a one-time startup flag. StartInitializing, which asserts it is on the main thread, sets
 * IsInitialized while holding a mutex and then completes InitializedTask and raises
 * InitializedEvent. A caller holding the disposable from LockInitialization blocks
 * StartInitializing, so it can read IsInitialized and then await or subscribe without the flag
 * changing in between.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Container;
using Core.Tools.Disposables;
using Core.Tools.Extensions;
using Core.Tools.Threading.Asserts;

namespace Core.Tools.Application
{
    [Export(typeof(IAppServicesInitializedTaskProvider))]
    public class AppServicesInitializedTaskProvider : IAppServicesInitializedTaskProvider
    {
        private readonly Mutex _initializationMutex = new Mutex();
        private readonly TaskCompletionSource<object> _initializedCompletionSource = new TaskCompletionSource<object>();

        public Task InitializedTask => _initializedCompletionSource.Task;

        public bool IsInitialized { get; private set; }

        public event Action InitializedEvent;

        public IDisposable LockInitialization()
        {
            _initializationMutex.WaitOne();

            // The mutex is owned by the thread that waited on it, so the returned object must be
            // disposed on that same thread; ReleaseMutex from another thread throws.
            return new RelayDisposable(() => _initializationMutex.ReleaseMutex());
        }

        public void StartInitializing()
        {
            ThreadAssert.IsMain();
            _initializationMutex.WaitOne();

            if (IsInitialized)
            {
                // The mutex is released before throwing on a second call, so later lockers are not
                // left blocked.
                _initializationMutex.ReleaseMutex();
                throw new InvalidOperationException("Resolver was already initialized");
            }

            IsInitialized = true;

            _initializationMutex.ReleaseMutex();

            // The task is completed and the event raised after the release, so continuations and
            // handlers do not run while the mutex is held.
            _initializedCompletionSource.TrySetResult(null);
            InitializedEvent.Raise();
        }
    }
}
