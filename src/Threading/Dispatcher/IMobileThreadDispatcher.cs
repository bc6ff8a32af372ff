namespace Core.Tools.Threading.Dispatcher;

/// <summary>
/// The dispatcher, its events and its blocking marshaller in one contract.
/// </summary>
public interface IMobileThreadDispatcher : IThreadDispatcher, IThreadDispatcherEvents, IBlockingThreadMarshaller
{
}
