using System;
using Core.Tools.NotifyPropertyChanged;

namespace Core.Tools.Threading.SafeFields;

/// <summary>
/// Factory helpers for calculated fields. Overloads that take no initial value call valueFunc once
/// straight away to get it.
/// </summary>
public static class CalculatedFields
{
    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="viewModel"></param>
    /// <param name="initialValue">The initial value</param>
    public static ICalculatedField<T> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        Func<T> valueFunc,
        T initialValue)
    {
        // Passes null for onChanged, so only the property change notification is raised unless a
        // handler is subscribed later.
        return viewModel.CreateCalculatedField(propertyName, initialValue, valueFunc, null);
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="viewModel"></param>
    public static ICalculatedField<T> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        Func<T> valueFunc)
    {
        // valueFunc runs here, at creation time, and then again on every Refresh.
        return viewModel.CreateCalculatedField(propertyName, valueFunc(), valueFunc, null);
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="viewModel"></param>
    /// <param name="onChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns></returns>
    public static ICalculatedField<T> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        Func<T> valueFunc,
        Action? onChanged)
    {
        // valueFunc runs now to seed the field, and onChanged is wired up before anything can call
        // Refresh.
        return viewModel.CreateCalculatedField(propertyName, valueFunc(), valueFunc, onChanged);
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="initialValue">The initial value</param>
    /// <param name="viewModel"></param>
    /// <param name="onChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns></returns>
    public static ICalculatedField<T> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        T initialValue,
        Func<T> valueFunc,
        Action? onChanged)
    {
        // onChanged is attached to Changed, which fires after ValueChanged and only when Refresh
        // sees a different value.
        var field = new CalculatedField<T>(viewModel, propertyName, valueFunc, initialValue);

        if (onChanged is not null)
        {
            field.Changed += onChanged;
        }

        return field;
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="viewModel"></param>
    /// <param name="initialValue">The initial value</param>
    public static ICalculatedField<T?> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        Func<T?> valueFunc,
        T? initialValue) where T : struct
    {
        return viewModel.CreateCalculatedField(propertyName, initialValue, valueFunc, null);
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="viewModel"></param>
    public static ICalculatedField<T?> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        Func<T?> valueFunc) where T : struct
    {
        return viewModel.CreateCalculatedField(propertyName, valueFunc(), valueFunc, null);
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="viewModel"></param>
    /// <param name="onChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns></returns>
    public static ICalculatedField<T?> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        Func<T?> valueFunc,
        Action? onChanged) where T : struct
    {
        return viewModel.CreateCalculatedField(propertyName, valueFunc(), valueFunc, onChanged);
    }

    /// <param name="propertyName">Name of the property that wraps the calculated field</param>
    /// <param name="valueFunc">Function that recalculates the value of the field</param>
    /// <param name="initialValue">The initial value</param>
    /// <param name="viewModel"></param>
    /// <param name="onChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns></returns>
    public static ICalculatedField<T?> CreateCalculatedField<T>(
        this IViewModel viewModel,
        string propertyName,
        T? initialValue,
        Func<T?> valueFunc,
        Action? onChanged) where T : struct
    {
        // onChanged never fires for the initial value. It fires only on a later Refresh that
        // produces a different value.
        var field = new CalculatedFieldForNullableValue<T>(viewModel, propertyName, valueFunc, initialValue);

        if (onChanged is not null)
        {
            field.Changed += onChanged;
        }

        return field;
    }
}
