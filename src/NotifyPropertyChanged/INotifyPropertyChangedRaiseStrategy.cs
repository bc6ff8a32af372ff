/*
 * Decides how a PropertyChanged handler is invoked for a given sender and its arguments.
 */
using System.ComponentModel;

namespace Core.Tools.NotifyPropertyChanged;

public interface INotifyPropertyChangedRaiseStrategy
{
    void Raise(PropertyChangedEventHandler handler, INotifyPropertyChanged obj, PropertyChangedEventArgs args);
}
