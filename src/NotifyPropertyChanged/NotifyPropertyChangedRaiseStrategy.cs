/*
 * Holds one process-wide raise strategy, which defaults to direct synchronous invocation.
 * SetInstance replaces it for every later reader of Instance.
 */
namespace Core.Tools.NotifyPropertyChanged;

public static class NotifyPropertyChangedRaiseStrategy
{
    public static INotifyPropertyChangedRaiseStrategy Instance { get; private set; } = new DirectNotifyPropertyChangedRaiseStrategy();

    public static void SetInstance(INotifyPropertyChangedRaiseStrategy strategy)
    {
        Instance = strategy;
    }
}
