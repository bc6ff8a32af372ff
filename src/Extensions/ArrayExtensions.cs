/*
 * Concatenates two collections into a new array; the params overload casts its array and defers to
 * the collection overload.
 */
using System.Collections.Generic;

namespace Core.Tools.Extensions
{
    public static class ArrayExtensions
    {
        public static T[] ConcatArrays<T>(this ICollection<T> thisArray, params T[] otherArray)
        {
            return thisArray.ConcatArrays((ICollection<T>) otherArray);
        }

        public static T[] ConcatArrays<T>(this ICollection<T> thisArray, ICollection<T> otherArray)
        {
            var newArray = new T[thisArray.Count + otherArray.Count];

            thisArray.CopyTo(newArray, 0);
            // The second copy starts at the first collection's count, so {1,2} plus {3} gives
            // {1,2,3}.
            otherArray.CopyTo(newArray, thisArray.Count);

            return newArray;
        }
    }
}
