/*
 * Exception type with parameterless, message and message-plus-inner-exception constructors, each
 * passing its arguments straight to Exception.
 */
using System;

namespace Core.Tools.Exceptions;

public class NotInitializedException : Exception
{
    public NotInitializedException()
    {
    }

    public NotInitializedException(string message)
        : base(message)
    {
    }

    public NotInitializedException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
