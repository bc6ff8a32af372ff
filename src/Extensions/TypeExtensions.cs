using System;
using System.Reflection;

namespace Core.Tools.Extensions;

public static class TypeExtensions
{
    public static bool HasAttribute<T>(this Type type)
    {
        // Inherited attributes are skipped because inherit is false; attribute types derived from
        // T also match.
        return type.GetCustomAttributes(typeof(T), false).Length > 0;
    }

    /// <summary>
    /// Determines whether an instance of type represented by current System.Type can be assigned to
    /// an instance of type represented by <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The System.Type to compare with the current type.</typeparam>
    /// <returns>
    /// True if <typeparamref name="T"/> and the current instance represent the same type, or if the current instance
    /// is derived either directly or indirectly from <typeparamref name="T"/>; otherwise false.
    /// </returns>
    /// <exception cref="System.ArgumentNullException"/>
    public static bool IsAssignableTo<T>(this Type @this)
    {
        // The result is also true when the type implements T as an interface.
        ArgumentNullException.ThrowIfNull(@this);
        return typeof(T).IsAssignableFrom(@this);
    }

    /// <summary>
    /// Determines whether an instance of a current System.Type can be assigned to an instance of the <paramref name="otherType"/>.
    /// </summary>
    /// <param name="otherType">The System.Type to compare with the current type.</param>
    /// <returns>
    /// True if <paramref name="otherType"/> and the current instance represent the same type, or if the current instance
    /// is derived either directly or indirectly from <paramref name="otherType"/>; otherwise false.
    /// </returns>
    /// <exception cref="System.ArgumentNullException"/>
    public static bool IsAssignableTo(this Type @this, Type otherType)
    {
        ArgumentNullException.ThrowIfNull(@this);
        // Only @this is null-checked; a null otherType throws from IsAssignableFrom.
        return otherType.IsAssignableFrom(@this);
    }
}
