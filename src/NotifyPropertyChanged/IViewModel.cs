/*
 * A property-change notifier that lets callers raise PropertyChanged for a named property.
 */
using System.ComponentModel;

namespace Core.Tools.NotifyPropertyChanged;

public interface IViewModel : INotifyPropertyChanged
{
    void RaisePropertyChanged(string propertyName);
}
