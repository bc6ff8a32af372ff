/*
 * Joins the mobile dispatcher contract with the three UI-thread interfaces and adds no members.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IMobileUIThreadDispatcher : IMobileThreadDispatcher, IUIThreadDispatcher, IUIThreadDispatcherEvents, IBlockingUIThreadMarshaller
{
}
