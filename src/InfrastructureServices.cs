/*
 * Holds the two dispatchers in static properties once the container builds the singleton, so code
 * without injection can reach them; both stay null until then.
 */
using Core.Container;
using Core.Tools.Threading.Dispatcher;

namespace Core.Tools;

[Export(InstanceKind.Singleton, typeof(InfrastructureServices))]
public class InfrastructureServices
{
    /// <summary>
    /// Each construction overwrites both static properties with the arguments passed in.
    /// </summary>
    public InfrastructureServices(IMobileMainThreadDispatcher mainThreadDispatcher, IUIThreadDispatcher uiThreadDispatcher)
    {
        MainThreadDispatcher = mainThreadDispatcher;
        UIThreadDispatcher = uiThreadDispatcher;
    }
    
    public static IMobileMainThreadDispatcher MainThreadDispatcher { get; private set; }
    public static IUIThreadDispatcher UIThreadDispatcher { get; private set; }
}
