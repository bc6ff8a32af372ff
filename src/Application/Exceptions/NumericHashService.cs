/*
 * Produces a numeric exception fingerprint. The innermost exception's type name and a normalized
 * summary of its first five stack frames are hashed separately, then packed into one decimal
 * string. The constructor is private, so instances come from Create, which wires in a new
 * StackTraceParser.
 */
using System.Globalization;

namespace Core.Tools.Application.Exceptions;

public class NumericHashService : INumericHashService
{
    const int LinesToTakeFromStackTrace = 5;

    readonly IStackTraceParser _stackTraceParser;

    NumericHashService(IStackTraceParser stackTraceParser)
    {
        _stackTraceParser = stackTraceParser;
    }

    public string CalculateHashCode(Exception exception)
    {
        var baseException = exception.GetBaseException();
        var exceptionTypeName = baseException.GetType().Name;
        // Falls back to the outer exception's trace when the innermost one has none; if both are
        // null, GetMethodsFrom yields no frames and the message part hashes an empty string.
        var stackTrace = baseException.StackTrace ?? exception.StackTrace;
        var cleanExceptionMessage = _stackTraceParser.GetCleanExceptionMessage(stackTrace, LinesToTakeFromStackTrace);

        var exceptionTypeHash = NumbericHashCalculator.CalculateHash(exceptionTypeName);
        var exceptionMessageHash = NumbericHashCalculator.CalculateHash(cleanExceptionMessage);

        var compositeHash = NumbericHashCalculator.CompositeHash(exceptionTypeHash, exceptionMessageHash);
        // Invariant culture keeps the digits free of culture-specific formatting.
        return compositeHash.ToString(CultureInfo.InvariantCulture);
    }

    public static NumericHashService Create()
    {
        return new NumericHashService(StackTraceParser.Create());
    }
}
