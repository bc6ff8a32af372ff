/*
 * Maps 0 to null and keeps every other int, so 5 stays 5.
 */
namespace Core.Tools.Extensions;

public static class IntExtensions
{
    public static int? ZeroToNull(this int value)
    {
        if (value == 0)
            return null;
        return value;
    }
}
