using System;
using Core.Tools.NotifyPropertyChanged;

namespace Core.Tools.Threading.SafeFields;

/// <summary>
/// Extension factories for ThreadSafeField. They all resolve the dispatcher from
/// InfrastructureServices instead of taking it as a parameter.
/// </summary>
public static class ThreadSafeFields
{
    /// <param name="viewModel"></param>
    /// <returns>Factory for <see cref="IThreadSafeField{T}"/></returns>
    public static IThreadSafeField<T> CreateMutable<T>(this IViewModel viewModel)
    {
        // Starts from default(T), so a reference type starts as null even though T is declared
        // non-nullable.
        return CreateMutable<T>(viewModel, default!, null, null);
    }

    /// <param name="viewModel"></param>
    /// <param name="initialValue">Initial value of the field</param>
    /// <returns>Factory for <see cref="IThreadSafeField{T}"/></returns>
    public static IThreadSafeField<T> CreateMutable<T>(this IViewModel viewModel, T initialValue)
    {
        return CreateMutable(viewModel, initialValue, null, null);
    }

    /// <param name="viewModel"></param>
    /// <param name="onValueChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns>Factory for <see cref="IThreadSafeField{T}"/></returns>
    public static IThreadSafeField<T> CreateMutable<T>(
        this IViewModel viewModel,
        ThreadSafeFieldChangedCallback<T> onValueChanged)
    {
        // Without an initial value the field starts at default(T), and ValueChanged fires only
        // once a different value is set.
        return CreateMutable(viewModel, default!, null, onValueChanged);
    }

    /// <param name="viewModel"></param>
    /// <param name="initialValue">Initial value of the field</param>
    /// <param name="onValueChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns>Factory for <see cref="IThreadSafeField{T}"/></returns>
    public static IThreadSafeField<T> CreateMutable<T>(
        this IViewModel viewModel,
        T initialValue,
        ThreadSafeFieldChangedCallback<T> onValueChanged)
    {
        return CreateMutable(viewModel, initialValue, null, onValueChanged);
    }

    /// <param name="viewModel"></param>
    /// <param name="onChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns>Factory for <see cref="IThreadSafeField{T}"/></returns>
    public static IThreadSafeField<T> CreateMutable<T>(this IViewModel viewModel, Action onChanged)
    {
        // T must be given explicitly here, because nothing in the arguments lets it be inferred.
        return CreateMutable<T>(viewModel, default!, onChanged, null);
    }

    /// <param name="viewModel"></param>
    /// <param name="initialValue">Initial value of the field</param>
    /// <param name="onChanged">
    /// Action that will be executed after the value is changed
    /// </param>
    /// <returns>Factory for <see cref="IThreadSafeField{T}"/></returns>
    public static IThreadSafeField<T> CreateMutable<T>(this IViewModel viewModel, T initialValue, Action onChanged)
    {
        return CreateMutable(viewModel, initialValue, onChanged, null);
    }

    /// <summary>
    /// The single place every public overload ends up. Handlers are attached before the field is
    /// returned, so no change can be missed.
    /// </summary>
    private static IThreadSafeField<T> CreateMutable<T>(
        IViewModel viewModel,
        T initialValue,
        Action? onChanged,
        ThreadSafeFieldChangedCallback<T>? onValueChanged)
    {
        // The created field is IDisposable, but nothing here disposes it. Its owner decides when
        // pending notifications stop.
        var field = new ThreadSafeField<T>(InfrastructureServices.MainThreadDispatcher, viewModel, initialValue);

        if (onChanged is not null)
        {
            field.Changed += onChanged;
        }

        if (onValueChanged is not null)
        {
            field.ValueChanged += onValueChanged;
        }

        return field;
    }
}
