/*
 * Three priorities for dispatched work, valued in the order Low, Middle, High.
 */
namespace Core.Tools.Threading.Dispatcher;

public enum DispatcherPriority
{
    Low,
    Middle,
    High
}
