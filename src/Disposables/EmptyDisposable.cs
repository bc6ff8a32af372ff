/*
 * No-op IDisposable, available only through the shared Instance because its constructor is
 * private.
 */
using System;

namespace Core.Tools.Disposables;

public class EmptyDisposable : IDisposable
{
    public static readonly EmptyDisposable Instance = new();

    private EmptyDisposable()
    {
    }

    public void Dispose()
    {
    }
}
