/*
 * Contract for parsing stack trace text into method signatures, and into a short normalized
 * message built from the first frames.
 */
namespace Core.Tools.Application.Exceptions;

public interface IStackTraceParser
{
    IEnumerable<IMethodSignature> GetMethodsFrom(string? stackTrace, bool replaceEncryptedNames);

    string GetCleanExceptionMessage(string stackTrace, int linesToTake);
}
