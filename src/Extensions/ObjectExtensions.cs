/*
 * Returns the value unchanged when it is present and throws NullReferenceException naming the
 * parameter when it is not. The struct overload also unwraps Nullable<T> to T.
 */
using System;

namespace Core.Tools.Extensions;

public static class ObjectExtensions
{
    public static T NotNull<T>(this T? instanceOrNull, string? name = null) where T : class
    {
        // A null name leaves a gap in the message, since string concatenation treats null as
        // empty.
        if (instanceOrNull == null)
            throw new NullReferenceException("reference " + name + " is null but must not be");
        return instanceOrNull;
    }

    public static T NotNull<T>(this T? instanceOrNull, string? name = null) where T : struct
    {
        if (!instanceOrNull.HasValue)
            throw new NullReferenceException("nullable value " + name + " is null but must not be");
        return instanceOrNull.Value;
    }
}
