/*
 * Helpers for finding the meaningful exception in a chain. They unwrap aggregates, turn type-load
 * failures into one readable exception, walk InnerException links and test for a disk-full
 * IOException. GetRealException picks its handling by exception type, and EnumerateInnerExceptions
 * feeds FindInnerException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Core.Tools.Extensions;

public static class ExceptionExtensions
{
    public static Exception GetRealException(this Exception exception)
    {
        switch (exception)
        {
            case AggregateException:
                // GetBaseException follows the wrapping down to the innermost cause.
                return exception.GetBaseException();
            case ReflectionTypeLoadException reflectionTypeLoadException:
                return GetLoaderException(reflectionTypeLoadException);
            default:
                return exception;
        }
    }

    private static Exception GetLoaderException(ReflectionTypeLoadException exception)
    {
        StringBuilder sb = new();
        sb.AppendLine("While trying to load composable parts the following loader exceptions were found: ");

        // LoaderExceptions can hold null entries, which are filtered out; the rest are joined one
        // per line through their ToString.
        var exceptionString = string.Join(Environment.NewLine,
            exception.LoaderExceptions
                .Where(x => x != null)
                .Cast<Exception>());

        // The original exception is kept as the InnerException of the new one.
        return new Exception(sb.AppendLine(exceptionString).ToString(), exception);
    }

    public static T? FindInnerException<T>(this Exception exception) where T : Exception
    {
        return exception.EnumerateInnerExceptions().OfType<T>().FirstOrDefault();
    }

    public static IEnumerable<Exception> EnumerateInnerExceptions(this Exception exception)
    {
        Exception? currentException = exception;
        while (currentException is not null)
        {
            // The exception itself is yielded first, so FindInnerException can also match the
            // outer exception.
            yield return currentException;

            currentException = currentException.InnerException;
        }
    }

    public static void ThrowArgumentNullExceptionIfNull(this object parameter, string parameterName)
    {
        if (parameter == null)
            throw new ArgumentNullException(parameterName);
    }

    public static bool IsDiskFullException(this Exception exception)
    {
        // Relies on an IOException message that starts with "Disk full".
        return exception is IOException && exception.Message.StartsWith("Disk full");
    }
}
