/*
 * Lookup helpers over IDictionary that differ in how they handle a missing key: they create and
 * store a value, throw an exception built by the caller, or return a default without storing it.
 * The rest copy pairs into a new Dictionary, render them as text, or compare two dictionaries by
 * content.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Tools.Extensions
{
    public static class DictionaryExtensions
    {
        public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey itemKey)
            where TValue : new()
        {
            // A miss stores the new value, so later calls return that same instance; a present key
            // is returned as stored, even if its value is null.
            if (!dictionary.TryGetValue(itemKey, out var value))
            {
                value = new TValue();
                dictionary[itemKey] = value;
            }

            return value;
        }

        public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey itemKey,
            Func<TValue> creator)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
            {
                // The creator runs only on a miss, so keys that already exist never trigger
                // construction.
                value = creator();
                dictionary[itemKey] = value;
            }

            return value;
        }

        public static TValue GetOrCreateItem<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey itemKey,
            Func<TKey, TValue> creator)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
            {
                value = creator(itemKey);
                dictionary[itemKey] = value;
            }

            return value;
        }

        public static TValue GetItemOrThrow<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey itemKey,
            Func<Exception> exceptionFactory)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
            {
                // The factory is called only on a miss; if it returns null, the throw raises
                // NullReferenceException instead.
                throw exceptionFactory();
            }

            return value;
        }

        public static TValue? GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey itemKey)
        {
            // On a miss TryGetValue leaves value at its default, so the result is null or zero and
            // the dictionary is unchanged.
            dictionary.TryGetValue(itemKey, out var value);
            return value;
        }

        public static TValue GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey itemKey,
            TValue @default)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
            {
                return @default;
            }

            return value;
        }

        public static TValue GetItemOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey itemKey,
            Func<TValue> defaultValueFactory)
        {
            if (!dictionary.TryGetValue(itemKey, out var value))
            {
                return defaultValueFactory();
            }

            return value;
        }

        public static Dictionary<TKey, TValue> CopyDictionary<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> dictionary)
        {
            // ToDictionary throws on duplicate keys, and the copy uses the default key comparer,
            // not the source's comparer.
            return dictionary.ToDictionary(pair => pair.Key, pair => pair.Value);
        }

        public static string AsString<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return string.Join("; ", dictionary.Select(x => $"{x.Key} = {x.Value}"));
        }

        public static bool AreEquivalent<TKey, TValue>(this IDictionary<TKey, TValue> first, IDictionary<TKey, TValue> second)
        {
            if (first.Count != second.Count)
            {
                return false;
            }

            if (!first.Keys.AreEquivalent(second.Keys))
            {
                return false;
            }

            foreach (var (key, value) in first)
            {
                // Values are compared with object.Equals, so reference types that do not override
                // Equals match only when they are the same instance.
                if (!Equals(value, second[key]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
