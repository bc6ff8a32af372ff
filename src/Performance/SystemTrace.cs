/*
 * Opens named trace scopes on a platform-specific tracer that Initialize stores in a static field.
 * Each Measure overload builds a name from the caller's file, the member name and an optional
 * sub-name, and returns whatever the tracer's Start gives back. Before Initialize, while the
 * tracer reports it is unavailable, or when no name can be formed, the shared EmptyDisposable is
 * returned, so callers can always wrap the measured code in a using block.
 */
using System;
using System.Runtime.CompilerServices;
using Core.Tools.Disposables;
using Core.Tools.Extensions;

namespace Core.Tools.Performance;

public class SystemTrace
{
    private static IPlatformSpecificSystemTrace _platformSpecificSystemTrace;

    public static void Initialize(IPlatformSpecificSystemTrace platformSpecificSystemTrace)
    {
        _platformSpecificSystemTrace = platformSpecificSystemTrace;
    }

    /// <summary>
    /// The getter is invoked before tracing availability is checked, so its cost is paid on every
    /// call.
    /// </summary>
    public static IDisposable Measure(
        Func<string> subNameGetter,
        [CallerFilePath] string callerFilePath = "",
        [CallerMemberName] string callerMemberName = "",
        SystemTraceLoggingMode loggingMode = (SystemTraceLoggingMode.LogStart | SystemTraceLoggingMode.LogEnd))
    {
        return MeasurePrivate(callerFilePath, callerMemberName, loggingMode, subNameGetter.Invoke());
    }
    
    public static IDisposable Measure(
        string subName = null,
        [CallerFilePath] string callerFilePath = "",
        [CallerMemberName] string callerMemberName = "",
        SystemTraceLoggingMode loggingMode = SystemTraceLoggingMode.LogStart | SystemTraceLoggingMode.LogEnd)
    {
        return MeasurePrivate(callerFilePath, callerMemberName, loggingMode, subName);
    }

    public static IDisposable MeasureWithoutCallerNameAndPath(
        string subName = null,
        SystemTraceLoggingMode loggingMode = SystemTraceLoggingMode.LogStart | SystemTraceLoggingMode.LogEnd)
    {
        return MeasurePrivate(string.Empty, string.Empty, loggingMode, subName);
    }

    private static IDisposable MeasurePrivate(string callerFilePath, string callerMemberName,
        SystemTraceLoggingMode loggingMode, string subName)
    {
        if (_platformSpecificSystemTrace is not {IsAvailable: true})
            return EmptyDisposable.Instance;
        var fullName = GetFullName(callerFilePath, callerMemberName, subName);
        if (fullName is null)
            return EmptyDisposable.Instance;
        return _platformSpecificSystemTrace.Start(fullName, loggingMode);
    }

    /// <summary>
    /// Example: with member "Load" and sub-name "Db", the result is the file part from
    /// GetFileNameWithoutExtension followed by ".Load.Db". If either caller part is empty, only the
    /// sub-name is used, and with no sub-name the result is null, which MeasurePrivate turns into
    /// an empty scope.
    /// </summary>
    private static string GetFullName(string callerFilePath, string callerMemberName, string subName)
    {
        if (callerFilePath == string.Empty || callerMemberName == string.Empty)
            return subName;

        var fullName = callerFilePath.GetFileNameWithoutExtension() + "." + callerMemberName;
        if (subName != null)
            fullName += ("." + subName);
        return fullName;
    }
}
