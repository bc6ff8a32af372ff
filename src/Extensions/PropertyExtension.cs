/*
 * Both methods have empty bodies; calling one only evaluates the receiver expression.
 */
namespace Core.Tools.Extensions;

public static class PropertyExtension
{
    public static void ForcePropertyGetter<T>(this T value)
    {
    }

    public static void IgnoreMethodResult<T>(this T value)
    {
    }
}
