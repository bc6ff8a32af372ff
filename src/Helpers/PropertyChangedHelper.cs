/*
 * Extracts property names from lambda expressions so that PropertyChanged notifications can be
 * built without string literals. The GetPropertyName overloads unwrap an optional conversion node,
 * read the member access and return the property's name. CreateArgs wraps that name in
 * PropertyChangedEventArgs.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Core.Tools.Helpers;

public static class PropertyChangedHelper
{
    public static string GetPropertyName<T>(Expression<Func<T, object>> propertyExpression)
    {
        // With Func<T, object>, a value-type property is boxed, so the body is a Convert
        // UnaryExpression around the member access. For x => x.Count, the operand is x.Count and
        // the result is "Count". A body that is a field access or a method call makes the casts
        // throw InvalidCastException.
        var operand = (propertyExpression.Body as UnaryExpression)?.Operand;
        var memberExpression = operand == null
            ? (MemberExpression) propertyExpression.Body
            : (MemberExpression) operand;

        return ((PropertyInfo) memberExpression.Member).Name;
    }

    public static string GetPropertyName<T, TValue>(Expression<Func<T, TValue>> propertyExpression)
    {
        var operand = (propertyExpression.Body as UnaryExpression)?.Operand;
        var memberExpression = operand == null
            ? (MemberExpression) propertyExpression.Body
            : (MemberExpression) operand;

        return ((PropertyInfo) memberExpression.Member).Name;
    }

    public static PropertyChangedEventArgs CreateArgs<T>(Expression<Func<T, object>> propertyExpression)
    {
        return new PropertyChangedEventArgs(GetPropertyName(propertyExpression));
    }
    
    public static PropertyChangedEventArgs CreateArgs<T, TValue>(Expression<Func<T, TValue>> propertyExpression)
    {
        return new PropertyChangedEventArgs(GetPropertyName(propertyExpression));
    }

    /// <summary>
    /// Only a member-access body is accepted; anything else throws ArgumentException.
    /// </summary>
    public static string GetMethodInfo<T>(Expression<Func<T, Action>> expression)
    {
        if (expression.Body is MemberExpression member)
            return member.Member.Name;

        throw new ArgumentException("Expression is not a member access", nameof(expression));
    }
}
