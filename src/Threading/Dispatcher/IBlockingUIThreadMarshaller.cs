/*
 * Adds no members to IBlockingThreadMarshaller; it names the UI-thread one.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IBlockingUIThreadMarshaller : IBlockingThreadMarshaller
{
}
