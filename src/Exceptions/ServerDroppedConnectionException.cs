using System;

namespace Core.Tools.Exceptions;

/// <summary>
/// Exception type with parameterless and message constructors; it adds no members of its own.
/// </summary>
public class ServerDroppedConnectionException : Exception
{
    public ServerDroppedConnectionException()
    {
    }

    public ServerDroppedConnectionException(string message) : base(message)
    {
    }
}
