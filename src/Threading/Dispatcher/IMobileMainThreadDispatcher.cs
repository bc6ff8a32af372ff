/*
 * Joins the mobile dispatcher contract with the three main-thread interfaces and adds no members.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IMobileMainThreadDispatcher : IMobileThreadDispatcher, IMainThreadDispatcher, IMainThreadDispatcherEvents, IBlockingMainThreadMarshaller
{
}
