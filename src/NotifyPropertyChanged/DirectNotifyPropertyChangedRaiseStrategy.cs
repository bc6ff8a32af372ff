/*
 * Raises PropertyChanged synchronously on the calling thread and does nothing when no handler is
 * attached.
 */
using System.ComponentModel;

namespace Core.Tools.NotifyPropertyChanged;

public class DirectNotifyPropertyChangedRaiseStrategy : INotifyPropertyChangedRaiseStrategy
{
    public void Raise(PropertyChangedEventHandler handler, INotifyPropertyChanged obj, PropertyChangedEventArgs args)
    {
        handler?.Invoke(obj, args);
    }
}
