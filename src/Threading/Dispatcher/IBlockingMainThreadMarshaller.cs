/*
 * Adds no members to IBlockingThreadMarshaller; it names the main-thread one.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IBlockingMainThreadMarshaller : IBlockingThreadMarshaller
{
}
