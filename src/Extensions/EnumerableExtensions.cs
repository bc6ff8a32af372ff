/*
 * Extension helpers over sequences and lists: indexed iteration, index search, dictionary building
 * with a collision callback, emptiness and counting checks, multiset comparison, lazy filtering
 * and insertion, disposal and date stepping. Most methods walk the source once with foreach. The
 * iterator methods AsEnumerable, InsertSeparator, AppendIfNotContains and DateTimeRange run
 * nothing until they are enumerated. The ToDictionary overloads funnel into the
 * three-type-argument version, and IndexOf with a value funnels into the predicate overload; no
 * state is shared between calls.
 */
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Core.Tools.Extensions;

[DebuggerStepThrough]
public static class EnumerableExtensions
{
    /// <summary>
    /// Called when a key repeats; it receives the stored value and the new one and returns the
    /// value to keep.
    /// </summary>
    public delegate TValue DictionaryCollisionResolveDelegate<in TKey, TValue>(TKey key, TValue firstValue, TValue secondValue);

    public static void ForEach<T>(this IEnumerable<T> items, Action<T> act)
    {
        foreach (var currentItem in items)
            act(currentItem);
    }

    public static void ForEach<T>(this IEnumerable<T> items, Action<T, int> act)
    {
        // The index counts from 0 and follows the item's position in enumeration order.
        int index = 0;
        foreach (var currentItem in items)
        {
            act(currentItem, index);
            index++;
        }
    }

    /// <summary>
    /// Non-generic search using object.Equals, so value types are boxed; it returns -1 for a null
    /// source or for no match. For example, [5, 7, 5] searched for 5 gives 0, the first hit.
    /// </summary>
    public static int IndexOf(this IEnumerable? items, object value)
    {
        if (items == null) return -1;
        int index = 0;
        foreach (var item in items)
        {
            if (object.Equals(item, value)) return index;
            index++;
        }
        return -1;
    }

    public static int IndexOf<T>(this IEnumerable<T>? items, T value)
    {
        // Equals(value, item) treats two nulls as equal, so a null value finds the first null
        // item.
        return IndexOf(items, item => Equals(value, item));
    }

    public static int IndexOf<T>(this IEnumerable<T>? items, Func<T, bool> predicate)
    {
        if (items == null) return -1;

        int index = 0;
        foreach (var item in items)
        {
            if (predicate(item)) return index;
            index++;
        }
        return -1;
    }

    public static string JoinToString<T>(this IEnumerable<T> items, string separator = "")
    {
        return string.Join(separator, items);
    }

    public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs)
    {
        // The last value wins: pairs (a,1) and (a,2) give a dictionary mapping a to 2.
        return ToDictionary(keyValuePairs, (TKey _, TValue _, TValue secondValue) => secondValue);
    }

    public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs, DictionaryCollisionResolveDelegate<TKey, TValue> onCollision)
    {
        return ToDictionary(keyValuePairs, pair => pair.Key, pair => pair.Value, onCollision);
    }

    public static Dictionary<TKey, TValue> ToDictionary<TSource, TKey, TValue>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TValue> elementSelector, DictionaryCollisionResolveDelegate<TKey, TValue> onCollision)
    {
        Dictionary<TKey, TValue> dict = new();
        foreach (var item in source)
        {
            var key = keySelector(item);
            var value = elementSelector(item);

            // On a repeated key the callback sees the earlier stored value first and the new one
            // second, and its return replaces the entry. A null key makes the Dictionary lookup
            // throw ArgumentNullException.
            if (dict.TryGetValue(key, out TValue? existingValue))
                value = onCollision(key, existingValue, value);

            dict[key] = value;
        }
        return dict;
    }

    public static IEnumerable<T> EvaluateExpression<T>(this IEnumerable<T> expressionToEvaluate)
    {
        // ToArray forces a deferred query to run now, so later enumerations reuse this snapshot
        // instead of re-running the query.
        return expressionToEvaluate.ToArray();
    }

    public static IList<T> GetIList<T>(this IEnumerable<T> items)
    {
        // An existing list is returned as is, not copied, so writes through the result change the
        // caller's list; any other sequence is materialized into an array.
        if (items is IList<T> list)
            return list;

        return items.ToArray();
    }

    public static T[] GetArray<T>(this IList<T> list, int index, int count)
    {
        // The requested range must end within the list; for example, index 3 with count 2 needs a
        // Count of at least 5.
        if (index + count > list.Count)
            throw new InvalidOperationException();

        T[] result = new T[count];

        // Only List<T> and arrays are copied; any other IList<T> passes the range check and then
        // throws NotSupportedException.
        if (list is List<T> l)
        {
            l.CopyTo(index, result, 0, count);
        }
        else if (list is T[] array)
        {
            Array.Copy(array, index, result, 0, count);
        }
        else
            throw new NotSupportedException();

        return result;
    }

    public static bool IsNotEmpty<T>(this IEnumerable<T> items)
    {
        return !items.IsEmpty();
    }

    public static bool IsEmpty<T>(this IEnumerable<T> items)
    {
        // A non-generic ICollection answers from Count without enumerating; otherwise Any reads at
        // most one item.
        if (items is ICollection collection) return collection.Count == 0;
        return !items.Any();
    }

    /// <summary>
    /// Check if a list is empty or null, an extension for linq's Any
    /// </summary>
    public static bool IsNullOrEmpty<T>([NotNullWhen(false)] this IEnumerable<T>? items)
    {
        // Unlike IsEmpty, this accepts null and always uses Any.
        return items == null || !items.Any();
    }

    public static decimal? NullableSum<TSource>(this IEnumerable<TSource> source, Func<TSource, decimal?> selector)
    {
        // The sum starts at 0, so an empty source gives 0, not null.
        decimal? sum = 0;
        foreach (var nullable in source.Select(selector))
        {
            // Adding a null decimal? makes the sum null, so the first null selector result ends
            // the loop with null; for example, 1, null, 3 gives null.
            sum += nullable;

            if (!sum.HasValue)
                return null;
        }

        return sum;
    }

    public static IEnumerable<T> AsEnumerable<T>(this T item)
    {
        // Iterator that wraps a single item, including null, in a one-element sequence.
        yield return item;
    }

    // Looks like algo complexity is O(N)
    public static bool AreEquivalent<T>(this IEnumerable<T> x, IEnumerable<T> y)
    {
        return x.AreEquivalent(y, EqualityComparer<T>.Default);
    }

    // Looks like algo complexity is O(N)
    public static bool AreEquivalent<T>(this IEnumerable<T> firstItems, IEnumerable<T> secondItems, IEqualityComparer<T> equalityComparer)
    {
        // +1 to first dict; nulls are counted apart, as a dictionary takes no null key
        Dictionary<T, int> dictionary = new(equalityComparer);
        var nullCount = 0;
        // Counts each item of the first sequence under the given comparer; for example, [a, a, b]
        // gives a:2 and b:1.
        foreach (var item in firstItems)
        {
            if (item is null) nullCount++;
            else if (dictionary.TryGetValue(item, out int count))
            {
                dictionary[item] = count + 1;
            }
            else
            {
                dictionary[item] = 1;
            }
        }

        // -1 to first dict
        foreach (var item in secondItems)
        {
            if (item is null)
            {
                // More nulls in the second sequence than in the first fails at once.
                if (--nullCount < 0) return false;
            }
            else if (dictionary.TryGetValue(item, out int count))
            {
                var newCount = count - 1;
                // An entry that reaches zero is removed, so a further copy of that item misses the
                // lookup and returns false; for example, a second sequence [a, a, a] against a:2
                // fails on the third a.
                if (newCount == 0) dictionary.Remove(item);
                else dictionary[item] = newCount;
            }
            else return false; // There is no item, return false
        }

        // If there is no single value, that shows that firstItems equals to secondItems
        return dictionary.Count == 0 && nullCount == 0;
    }

    public static IEnumerable<T> Except<T>(this IEnumerable<T> source, T item)
    {
        // Enumerable.Except also removes duplicates from the result, so [1, 1, 2] without 2 gives
        // [1].
        return source.Except([item]);
    }

    /// <summary>
    /// Filters null value from IEnumerable and returns enumerable onlly with value types
    /// </summary>
    public static IEnumerable<T> ExceptNull<T>(this IEnumerable<T?> source) where T : struct
    {
        // Keeps the non-null entries and unwraps each one to T.
        return source.Where(i => i != null).Select(arg => arg!.Value);
    }

    /// <summary>
    /// Filters null value from IEnumerable and returns enumerable only with reference types
    /// </summary>
    public static IEnumerable<T> ExceptNull<T>(this IEnumerable<T?> source) where T : class
    {
        // OfType<T> drops nulls, because a null reference is not an instance of any type.
        return source.OfType<T>();
    }

    public static IEnumerable<T> InsertSeparator<T>(this IEnumerable<T> source, T separator)
    {
        // The first item is yielded alone, and every later item is preceded by the separator. For
        // example, [a, b, c] gives a, s, b, s, c, while an empty source gives nothing.
        using var enumerator = source.GetEnumerator();
        if (enumerator.MoveNext())
            yield return enumerator.Current;

        while (enumerator.MoveNext())
        {
            yield return separator;
            yield return enumerator.Current;
        }
    }

    public static IEnumerable<T> AppendIfNotContains<T>(this IEnumerable<T> source, T newItem)
    {
        var isAppendRequired = true;
        foreach (var sourceItem in source)
        {
            // Every source item is still yielded; the flag only decides whether newItem follows at
            // the end, after enumeration completes.
            if (object.Equals(sourceItem, newItem))
                isAppendRequired = false;
            yield return sourceItem;
        }

        if (isAppendRequired)
        {
            yield return newItem;
        }
    }

    public static int GetCount(this IEnumerable source)
    {
        // Collections report Count directly; other sequences are walked to the end.
        if (source is ICollection collection)
            return collection.Count;
        var enumerator = source.GetEnumerator();
        var count = 0;
        while (enumerator.MoveNext())
            count++;
        return count;
    }

    public static TSource MinBy<TSource, TComparedValue>(this IEnumerable<TSource> source, Func<TSource, TComparedValue> selector, IComparer<TComparedValue>? selectedValueComparer = null)
    {
        selectedValueComparer ??= Comparer<TComparedValue>.Default;
        // First throws InvalidOperationException on an empty source. Skip(1) reads the source
        // again, so it is enumerated twice.
        var minItem = source.First();
        foreach (var item in source.Skip(1))
        {
            // The strict less-than keeps the earliest of several equal minimums; the selector runs
            // on minItem again in every comparison.
            if (selectedValueComparer.Compare(selector(item), selector(minItem)) < 0)
                minItem = item;
        }

        return minItem;
    }

    public static bool In<T>(this T item, params T[] items)
    {
        // Uses Enumerable.Contains with the default equality comparer; for example, 3.In(1, 2, 3)
        // is true.
        return items.Contains(item);
    }

    public static bool NotIn<T>(this T item, params T[] items)
    {
        return !items.Contains(item);
    }

    public static void DisposeAll<T>(this IEnumerable<T> disposables) where T : IDisposable
    {
        // ToList materializes the whole sequence before any Dispose call is made.
        foreach (var item in disposables.ToList())
            item.Dispose();
    }

    public static void DisposeAllDisposable<T>(this IEnumerable<T> items)
    {
        // DisposeIfDisposable is called on each item of the same kind of snapshot.
        foreach (var item in items.ToList())
            item.DisposeIfDisposable();
    }

    public static IEnumerable<DateTime> DateTimeRange(DateTime from, DateTime toInclusive, TimeSpan step)
    {
        var currentDay = from;
        // Both ends are inclusive: from the 1st to the 3rd with a one-day step yields the 1st, 2nd
        // and 3rd. A zero or negative step never passes toInclusive, so the sequence does not end.
        while (currentDay <= toInclusive)
        {
            yield return currentDay;

            currentDay += step;
        }
    }
}
