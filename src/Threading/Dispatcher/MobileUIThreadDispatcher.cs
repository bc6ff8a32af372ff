/*
 * Binds the shared dispatcher logic to the UI thread executor and exports one singleton under four
 * UI dispatcher interfaces, so each interface resolves to the same instance. It adds no behavior
 * of its own.
 */
using System;
using Core.Container;
using Core.Tools.Callbacks;

namespace Core.Tools.Threading.Dispatcher
{
    [Export(InstanceKind.Singleton,
           typeof(IUIThreadDispatcher),
           typeof(IUIThreadDispatcherEvents),
           typeof(IMobileUIThreadDispatcher),
           typeof(IBlockingUIThreadMarshaller))]
    public class MobileUIThreadDispatcher : MobileThreadDispatcher, IMobileUIThreadDispatcher
    {
        public MobileUIThreadDispatcher(IUIThreadExecutor uiThreadExecutor,
                                  Lazy<ICancelableActionFactory> cancelableActionFactoryLazy)
            : base(uiThreadExecutor, cancelableActionFactoryLazy)
        {
        }
    }
}
