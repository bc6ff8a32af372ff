/*
 * Runs an action on the main thread once application services are initialized. If they already
 * are, the action goes through the main-thread dispatcher right away; otherwise a one-shot
 * subscription object handles the provider's InitializedEvent. The subscription holds the
 * provider, the action and the token, and its handler removes itself, checks the token and runs
 * the action directly. The overload taking IPublicCancellationToken forwards that token's
 * SystemThreadingToken.
 */
using System;
using System.Threading;
using Core.Tools.Application;
using Core.Tools.Cancellation;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools.Extensions;

public static class ResolverExtensions
{
    private class ResolverSubscription
    {
        private readonly Action _action;
        private readonly IAppServicesInitializedTaskProvider _appServicesInitializedTaskProvider;
        private readonly CancellationToken _cancellationToken;

        public ResolverSubscription(IAppServicesInitializedTaskProvider appServicesInitializedTaskProvider,
            Action action,
            CancellationToken cancellationToken)
        {
            _appServicesInitializedTaskProvider = appServicesInitializedTaskProvider;
            _action = action;
            _cancellationToken = cancellationToken;
        }

        public void OnResolverInitialized()
        {
            // The handler runs the action itself, not through the dispatcher, so the event must be
            // raised on the main thread, and ThreadAssert.IsMain checks this.
            ThreadAssert.IsMain();
            // Unsubscribing first makes this a one-time handler even if the event is raised again.
            _appServicesInitializedTaskProvider.InitializedEvent -= OnResolverInitialized;

            // Cancellation is checked only here; a token cancelled earlier leaves the subscription
            // attached until the event fires.
            if (!_cancellationToken.IsCancellationRequested)
                _action();
        }
    }

    /// <summary>
    /// If resolver initialized, invokes the action instantly, otherwise invoke when the initialization ends.
    /// </summary>
    /// <param name="appServicesInitializedTaskProvider">Resolver instance.</param>
    /// <param name="action">The action to invoke when resolver is initialized.</param>
    /// <param name="cancellationToken">The cancellation token for unsubscribing from the event or cancelling the action.</param>
    public static void ExecuteInMainThreadWhenInitialized(this IAppServicesInitializedTaskProvider appServicesInitializedTaskProvider,
        Action action,
        string? actionName,
        CancellationToken cancellationToken)
    {
        bool isInitialized;
        // Reading IsInitialized and subscribing happen within one LockInitialization scope; in the
        // initialized case the dispatch runs only after that scope is disposed.
        using (appServicesInitializedTaskProvider.LockInitialization())
        {
            isInitialized = appServicesInitializedTaskProvider.IsInitialized;
            if (!isInitialized)
            {
                var subscription = new ResolverSubscription(appServicesInitializedTaskProvider, action, cancellationToken);
                appServicesInitializedTaskProvider.InitializedEvent += subscription.OnResolverInitialized;
            }
        }

        if (isInitialized)
            InfrastructureServices.MainThreadDispatcher.ExecuteAsync(action, actionName, DispatcherPriority.Middle, cancellationToken);
    }

    public static void ExecuteInMainThreadWhenInitialized(this IAppServicesInitializedTaskProvider appServicesInitializedTaskProvider, Action action, string? actionName, IPublicCancellationToken cancellationToken)
    {
        appServicesInitializedTaskProvider.ExecuteInMainThreadWhenInitialized(action, actionName, cancellationToken.SystemThreadingToken);
    }
}
