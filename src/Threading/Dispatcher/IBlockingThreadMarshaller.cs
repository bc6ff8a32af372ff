/*
 * Executes a named action through a marshaller whose call blocks the caller.
 */
namespace Core.Tools.Threading.Dispatcher;

public interface IBlockingThreadMarshaller
{
    void ExecuteBlocking(Action actionToExecute, string actionName);
}
