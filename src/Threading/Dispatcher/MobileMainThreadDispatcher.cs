/*
 * Registers one shared instance under four dispatcher interfaces: the main-thread dispatcher, its
 * events, the mobile variant and the blocking marshaller. It adds no behaviour of its own and
 * passes the main-thread executor and a lazily resolved cancelable-action factory to the base
 * dispatcher.
 */
using System;
using Core.Container;
using Core.Tools.Callbacks;

namespace Core.Tools.Threading.Dispatcher;

[Export(InstanceKind.SingleInstance, typeof(IMainThreadDispatcher))]
[Export(InstanceKind.SingleInstance, typeof(IMainThreadDispatcherEvents))]
[Export(InstanceKind.SingleInstance, typeof(IMobileMainThreadDispatcher))]
[Export(InstanceKind.SingleInstance, typeof(IBlockingMainThreadMarshaller))]
public class MobileMainThreadDispatcher : MobileThreadDispatcher, IMobileMainThreadDispatcher
{
    public MobileMainThreadDispatcher(
        IMainThreadExecutor mainThreadExecutor,
        Lazy<ICancelableActionFactory> cancelableActionFactoryLazy)
        : base(mainThreadExecutor, cancelableActionFactoryLazy)
    {
    }
}
