/*
 * Wraps a single element, including null, in a new one-element array or list.
 */
using System.Collections.Generic;

namespace Core.Tools.Extensions;

public static class ObjectToCollectionExtensions
{
    public static T[] AsArray<T>(this T element)
    {
        return [element];
    }

    public static List<T> AsList<T>(this T element)
    {
        return [element];
    }
}
