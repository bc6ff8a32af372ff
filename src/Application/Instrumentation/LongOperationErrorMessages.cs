/*
 * Fixed error texts for operations detected as very long or hanged.
 */
namespace Core.Tools.Application.Instrumentation;

public static class LongOperationErrorMessages
{
    public const string LongOperationError = "Very long operation detected";
    public const string HangedOperationError = "Hanged operation detected";
}
