/*
 * Exception type with the standard constructor set; the overload that takes only an inner
 * exception supplies a fixed message pointing to it.
 */
using System;

namespace Core.Tools.Exceptions;

public class FailOnlyIfTestToolsEnabledException : Exception
{
    public FailOnlyIfTestToolsEnabledException()
    {
    }

    public FailOnlyIfTestToolsEnabledException(string message) : base(message)
    {
    }

    public FailOnlyIfTestToolsEnabledException(string message, Exception innerException) : base(
        message, innerException)
    {
    }

    public FailOnlyIfTestToolsEnabledException(Exception innerException) : base("See inner exception for details",
        innerException)
    {
    }
}
