/*
 * Runs a given callback on the first Dispose call only and drops the reference to it afterwards.
 */
using System;

namespace Core.Tools.Disposables;

public sealed class RelayDisposable : IDisposable
{
    private Action? _callback;

    private bool _isDisposed;

    public RelayDisposable(Action callback)
    {
        _callback = callback;
    }

    public void Dispose()
    {
        if (_isDisposed)
        {
            return;
        }

        // The flag is set before the callback runs, so a Dispose made from inside the callback
        // returns early.
        _isDisposed = true;
        _callback?.Invoke();
        _callback = null;
    }
}
