/*
 * Parses strings into enum values: ToEnum throws on an unknown name and ToEnumOrNull returns null
 * instead. Both treat null or empty input as no value.
 */
using System;

namespace Core.Tools.Extensions;

public static class StringEnumExtension
{
    public static TEnum ToEnum<TEnum>(this string source)
    {
        if (String.IsNullOrEmpty(source))
            return default!;

        return (TEnum)Enum.Parse(typeof(TEnum), source);
    }

    public static TEnum? ToEnumOrNull<TEnum>(this string source, bool ignoreCase = false) where TEnum : struct
    {
        if (String.IsNullOrEmpty(source))
            return null;

        // Enum.TryParse also accepts numeric strings.
        return Enum.TryParse(source, ignoreCase, out TEnum result) ? result : null;
    }
}
