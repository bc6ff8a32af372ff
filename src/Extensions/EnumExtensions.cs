using System;
using System.Linq;

namespace Core.Tools.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// Returns array of enum values
    /// </summary>
    public static T[] GetValues<T>()
    {
        // Order follows Enum.GetValues, which sorts by underlying value, and aliases appear once
        // per name.
        return Enum.GetValues(typeof(T)).Cast<T>().ToArray();
    }
}
