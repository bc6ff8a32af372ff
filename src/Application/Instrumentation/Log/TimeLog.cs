/*
 * Entry points for ad-hoc timing that log only when test tools are enabled. Otherwise they return
 * a shared no-op disposable and record nothing.
 */
using System.Diagnostics;
using Core.Tools.Disposables;

namespace Core.Tools.Application.Instrumentation.Log;

public static class TimeLog
{
    static IDisposable Create(string name, Type? type)
    {
        if (!TestTools.AreEnabled)
        {
            return EmptyDisposable.Instance;
        }

        // The label reads "[TypeName] name"; with no owner it reads "[] name".
        return new EnabledTimeLog("[" + type?.Name + "] " + name);
    }
    
    public static IDisposable Start(object owner, string name)
    {
        return Create(name, owner.GetType());
    }
    
    [DebuggerStepThrough]
    public static void Measure(Action action, object? owner = null, string? name = null)
    {
        // Without an explicit name, the delegate's method name is used.
        name ??= action.Method.Name;
        using (Create(name, owner?.GetType()))
        {
            action();
        }
    }
}
