/*
 * Holds a value that any thread may read or set under a lock. A real change raises the view
 * model's property change on the calling thread and hands ValueChanged and Changed to the
 * main-thread dispatcher. Each change cancels the token given with the previous notification and
 * creates a new one. Once disposed, the field ignores all further sets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.Extensions;
using Core.Tools.NotifyPropertyChanged;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.Dispatcher;
using Core.Tools.Threading.SafeFields.ChangesTracking;

namespace Core.Tools.Threading.SafeFields;

public class ThreadSafeField<TValue>(
    IMainThreadDispatcher mainThreadDispatcher,
    IViewModel viewModel,
    TValue? initialValue = default)
    : IThreadSafeField<TValue>, IChangedEventSource, IDisposable
{
    private readonly object _lock = new();
    private readonly IMainThreadDispatcher _mainThreadDispatcher = mainThreadDispatcher;
    private readonly IViewModel _viewModel = viewModel;
    private bool _disposed;
    private CancellationTokenSource _mainThreadScheduleCancellationTokenSource = new();
    private TValue? _value = initialValue;

    public event ThreadSafeFieldChangedCallback<TValue>? ValueChanged;
    public event Action? Changed;

    public TValue? Get()
    {
        lock (_lock)
        {
            return _value;
        }
    }

    public void Set(TValue newValue, [CallerMemberName] string propertyName = "")
    {
        SetInternal(newValue, propertyName, false);
    }

    /// <summary>
    /// Stores the value without any notification, but it still cancels the token of a pending
    /// notification from an earlier Set.
    /// </summary>
    public void SetSilently(TValue newValue)
    {
        SetInternal(newValue, string.Empty, true);
    }

    private void SetInternal(TValue newValue, string propertyName, bool silently)
    {
        CancellationToken cancellationToken;

        lock (_lock)
        {
            if (_disposed)
            {
                return;
            }

            // Uses object.Equals, so an equal value returns early, keeps the current token and
            // raises nothing.
            if (CheckEquality(_value, newValue))
            {
                return;
            }

            _value = newValue;
            // The token is replaced under the same lock as the value, so token order matches the
            // order of stored values.
            cancellationToken = RecreateToken();
        }

        if (silently)
        {
            return;
        }

        _viewModel.RaisePropertyChanged(propertyName);
        // Runs the events immediately when possible, otherwise queues them at Middle priority.
        // Each closure captures its own newValue, so a handler receives the value from that Set
        // rather than the current one.
        _mainThreadDispatcher.TryExecuteSyncOrSchedule(
            () => FireChangedEvents(newValue),
            $"{nameof(ThreadSafeField<TValue>)}.Set {propertyName}",
            DispatcherPriority.Middle,
            cancellationToken);
    }

    private CancellationToken RecreateToken()
    {
        // Cancels and disposes the old source before creating the next one.
        _mainThreadScheduleCancellationTokenSource.CancelAndDispose();
        _mainThreadScheduleCancellationTokenSource = new();
        return _mainThreadScheduleCancellationTokenSource.Token;
    }

    private void FireChangedEvents(TValue? newValue)
    {
        ValueChanged?.Invoke(newValue);
        Changed?.Invoke();
    }

    private static bool CheckEquality(TValue? oldValue, TValue? newValue)
    {
        return Equals(oldValue, newValue);
    }

    public void Dispose()
    {
        lock (_lock)
        {
            if (_disposed)
            {
                return;
            }

            // Marking the field disposed makes later sets return early, and cancelling the current
            // token signals the last queued notification.
            _disposed = true;
            _mainThreadScheduleCancellationTokenSource.CancelAndDispose();
        }
    }
}
