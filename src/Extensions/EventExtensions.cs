/*
 * Raises events and delegates without a null check at the call site: each Raise overload invokes
 * the delegate only when it is not null. The plain EventHandler overload passes EventArgs.Empty.
 * PropertyChanged raising goes through NotifyPropertyChangedRaiseStrategy.Instance instead of a
 * direct call, so that strategy decides how the handlers run.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Core.Tools.Extensions;

public static class EventExtensions
{
    [DebuggerStepThrough]
    public static void Raise<T>(this EventHandler<T>? action, object? sender, T eventArgs) where T : EventArgs
    {
        // action is a parameter copy, and ?. invokes it only when at least one handler was
        // attached.
        action?.Invoke(sender, eventArgs);
    }

    [DebuggerStepThrough]
    public static void Raise(this EventHandler? action, object? sender = null)
    {
        action?.Invoke(sender, EventArgs.Empty);
    }

    [DebuggerStepThrough]
    public static void Raise(this Action? action)
    {
        action?.Invoke();
    }

    [DebuggerStepThrough]
    public static void Raise<T>(this Action<T>? action, T argument)
    {
        action?.Invoke(argument);
    }

    [DebuggerStepThrough]
    public static void Raise<T1, T2>(this Action<T1, T2>? action, T1 argument1, T2 argument2)
    {
        action?.Invoke(argument1, argument2);
    }

    [DebuggerStepThrough]
    public static void Raise<T1, T2, T3>(this Action<T1, T2, T3>? action, T1 argument1, T2 argument2, T3 argument3)
    {
        action?.Invoke(argument1, argument2, argument3);
    }

    /// <summary>
    /// Use in library modules to make RaisePropertyChanged testable
    /// </summary>
    [DebuggerStepThrough]
    public static void Raise(this PropertyChangedEventHandler? action, INotifyPropertyChanged sender, string propertyName)
    {
        // Builds new PropertyChangedEventArgs for the name on each call and hands them, with the
        // handler, which may be null, to the shared strategy.
        NotifyPropertyChanged.NotifyPropertyChangedRaiseStrategy.Instance.Raise(action, sender, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Use in library modules to make RaisePropertyChanged testable
    /// </summary>
    [DebuggerStepThrough]
    public static void Raise(this PropertyChangedEventHandler? action, INotifyPropertyChanged sender, PropertyChangedEventArgs propertyChangedEventArgs)
    {
        NotifyPropertyChanged.NotifyPropertyChangedRaiseStrategy.Instance.Raise(action, sender, propertyChangedEventArgs);
    }
}
