/*
 * A derived value that can be recomputed with Refresh. It reports changes both through Changed and
 * through ValueChanged, which passes the old and new values.
 */
using Core.Tools.Threading.SafeFields.ChangesTracking;

namespace Core.Tools.Threading.SafeFields;

public delegate void CalculatedFieldChangedCallback<in T>(T oldValue, T newValue);

public interface ICalculatedField<out TValue> : IChangedEventSource
{
    TValue Value { get; }
    void Refresh();
    event CalculatedFieldChangedCallback<TValue> ValueChanged;
}
