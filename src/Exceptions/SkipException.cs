using System;

namespace Core.Tools.Exceptions;

/// <summary>
/// Exception type that can only be created with a message.
/// </summary>
public class SkipException : Exception
{
    public SkipException(string message) : base(message)
    {
    }
}
