/*
 * Works like the general calculated field but for nullable structs, and compares values with
 * Nullable.Equals. Refresh on the main thread recomputes the value. A differing result is stored
 * under the lock, and then the property change, ValueChanged and Changed are raised in that order.
 */
using System;
using Core.Tools.Application.Instrumentation.Log;
using Core.Tools.NotifyPropertyChanged;
using Core.Tools.Threading.Asserts;
using Core.Tools.Threading.SafeFields.ChangesTracking;

namespace Core.Tools.Threading.SafeFields;

public class CalculatedFieldForNullableValue<TValue>(
    IViewModel viewModel,
    string propertyName,
    Func<TValue?> valueFunc,
    TValue? initialValue) : ICalculatedField<TValue?>, IChangedEventSource
    where TValue : struct
{
    private readonly object _lock = new();
    private readonly string _propertyName = propertyName;
    private readonly Func<TValue?> _valueFunc = valueFunc;
    private readonly IViewModel _viewModel = viewModel;
    private TValue? _value = initialValue;

    public event CalculatedFieldChangedCallback<TValue?>? ValueChanged;
    public event Action? Changed;

    public TValue? Value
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

        var valueFuncResult = _valueFunc();

        // The comparison reads _value outside the lock; _value is only assigned inside Refresh,
        // which asserts the main thread.
        if (Equals(valueFuncResult))
        {
            return;
        }

        TValue? oldValue;

        lock (_lock)
        {
            oldValue = _value;
            _value = valueFuncResult;
        }

        _viewModel.RaisePropertyChanged(_propertyName);
        FireChangedEvents(oldValue, valueFuncResult);
        return;

        bool Equals(TValue? value)
        {
            // Two nulls count as equal, while null and a value differ. For example, moving from
            // null to 0 counts as a change and fires the events.
            return Nullable.Equals(value, _value);
        }
    }

    private void FireChangedEvents(TValue? oldValue, TValue? newValue)
    {
        ValueChanged?.Invoke(oldValue, newValue);
        Changed?.Invoke();
    }
}
