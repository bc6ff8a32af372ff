/*
 * A field read and written through Get and Set that notifies listeners through Changed and through
 * ValueChanged, which carries the latest value. SetSilently is a separate path for storing a
 * value. When propertyName is omitted, CallerMemberName fills it with the caller's name.
 */
using System.Runtime.CompilerServices;
using Core.Tools.Threading.SafeFields.ChangesTracking;

namespace Core.Tools.Threading.SafeFields;

public delegate void ThreadSafeFieldChangedCallback<in T>(T latestValue);

public interface IThreadSafeField<TValue> : IChangedEventSource, IDisposable
{
    TValue Get();
    void Set(TValue newValue, [CallerMemberName] string propertyName = null);
    void SetSilently(TValue value);
    event ThreadSafeFieldChangedCallback<TValue> ValueChanged;
}
