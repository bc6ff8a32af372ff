namespace Core.Tools.Exceptions;

/// <summary>
/// Text markers for unhandled exceptions; the task marker begins with the general one, so a search
/// for the general marker also matches it.
/// </summary>
public static class ExceptionMarkers
{
    public const string UnhandledExceptionMarker = "Unhandled exception";
    public const string UnhandledExceptionInTaskMarker = "Unhandled exception in task";
}
