/*
 * Counts open scopes as tokens kept in a set and raises LastTokenDisposed when disposing a token
 * leaves the set empty.
 */
using System;
using System.Collections.Generic;
using Core.Tools.Extensions;

namespace Core.Tools.Disposables;

/*
using (var token = _tokensCounter.CreateToken()) // increment
{
    ...
} // decrement
 */
public class DisposableTokensCounter
{
    private readonly HashSet<IDisposable> _tokens = new();

    public bool HasUndisposedTokens => _tokens.Count > 0;

    public event Action LastTokenDisposed;

    public IDisposable CreateToken()
    {
        var token = new DisposableToken(this);
        _tokens.Add(token);
        return token;
    }

    /// <summary>
    /// A token holds only its owner; the set tells tokens apart by reference identity.
    /// </summary>
    private class DisposableToken : IDisposable
    {
        private readonly DisposableTokensCounter _counter;

        public DisposableToken(DisposableTokensCounter counter)
        {
            _counter = counter;
        }

        public void Dispose()
        {
            _counter.RemoveToken(this);
        }
    }

    /// <summary>
    /// A token disposed a second time removes nothing, but if the set is empty the event is raised
    /// again.
    /// </summary>
    private void RemoveToken(IDisposable token)
    {
        _tokens.Remove(token);

        if (_tokens.Count == 0)
        {
            LastTokenDisposed.Raise();
        }
    }
}
