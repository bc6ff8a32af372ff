/*
 * Caches a value that a supplied function computes for a view model property. Refresh runs on the
 * main thread and recomputes the value. Only when the result differs does it store the value,
 * raise the property change, and then fire ValueChanged and Changed. Value may be read from any
 * thread; it takes the same lock that guards the store.
 */
using System;
using System.Collections.Generic;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.NotifyPropertyChanged;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.SafeFields.ChangesTracking;

namespace Core.Tools.Threading.SafeFields;

public class CalculatedField<TValue>(
    IViewModel viewModel,
    string propertyName,
    Func<TValue> valueFunc,
    TValue initialValue) : ICalculatedField<TValue>, IChangedEventSource
{
    private readonly object _lock = new();
    private readonly string _propertyName = propertyName;
    private readonly Func<TValue> _valueFunc = valueFunc;
    private readonly IViewModel _viewModel = viewModel;
    private TValue _value = initialValue;

    /// <summary>
    /// With no initial value supplied, the function is evaluated here once to seed the field.
    /// </summary>
    public CalculatedField(IViewModel viewModel, string propertyName, Func<TValue> valueFunc) : this(viewModel, propertyName, valueFunc, valueFunc())
    {
    }

    public event CalculatedFieldChangedCallback<TValue>? ValueChanged;
    public event Action? Changed;

    public TValue Value
    {
        get
        {
            lock (_lock)
            {
                return _value;
            }
        }
    }

    public void Refresh()
    {
        ThreadAssert.IsMain();

        // The function runs outside the lock, so a slow computation does not block readers. The
        // comparison and the store happen together under the lock.
        var valueFuncResult = _valueFunc();
        TValue oldValue;

        lock (_lock)
        {
            // Default equality decides; an equal result leaves the value unchanged and raises
            // nothing.
            if (Equals(valueFuncResult))
            {
                return;
            }

            oldValue = _value;
            _value = valueFuncResult;
        }

        // Notifications run after the lock is released, so handlers that read Value do not wait on
        // a lock held by this thread.
        _viewModel.RaisePropertyChanged(_propertyName);
        FireChangedEvents(oldValue, valueFuncResult);
        return;

        bool Equals(TValue value)
        {
            return EqualityComparer<TValue>.Default.Equals(value, _value);
        }
    }

    private void FireChangedEvents(TValue oldValue, TValue newValue)
    {
        ValueChanged?.Invoke(oldValue, newValue);
        Changed?.Invoke();
    }
}
