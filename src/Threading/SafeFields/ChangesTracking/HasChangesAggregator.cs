/*
 * Combines change-tracking providers into one HasChanges flag that is true while any provider
 * reports changes. The factory builds either a fixed aggregator or a variable one. Each aggregator
 * subscribes to every provider's HasChangesChanged and recomputes the flag on each notification.
 * It raises its own HasChangesChanged only when the combined flag actually flips. The variable
 * kind can also add and remove providers after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Container;
using Core.Tools.Extensions;

namespace Core.Tools.Threading.SafeFields.ChangesTracking;

[Export(InstanceKind.SingleInstance, typeof(IHasChangesAggregatorFactory))]
public class HasChangesAggregatorFactory : IHasChangesAggregatorFactory
{
    public IHasChangesAggregator Create(params IHasChangesProvider[] providers)
    {
        return new HasChangesAggregator(providers);
    }

    public IHasChangesAggregator Create(IEnumerable<IHasChangesProvider> providers)
    {
        return new HasChangesAggregator(providers);
    }

    public IVariableHasChangesAggregator CreateVariable(IEnumerable<IHasChangesProvider> providers)
    {
        return new VariableHasChangesAggregator(providers);
    }

    public IVariableHasChangesAggregator CreateVariable(params IHasChangesProvider[] providers)
    {
        return new VariableHasChangesAggregator(providers);
    }
}

public class HasChangesAggregator : IHasChangesAggregator
{
    private bool _hasChanges;
    protected readonly IList<IHasChangesProvider> Providers;

    public HasChangesAggregator(IEnumerable<IHasChangesProvider> providers)
    {
        // Copies the providers into its own list, so later changes to the caller's sequence have
        // no effect and the variable subclass can add and remove entries.
        Providers = providers.ToList();

        foreach (var provider in Providers)
        {
            provider.HasChangesChanged += OnHasChangesChanged;
        }

        // Computes the starting flag. With no providers, Any yields false, which equals the
        // default, so no event is raised.
        OnHasChangesChanged();
    }

    public bool HasChanges
    {
        get => _hasChanges;
        protected set
        {
            // With two providers, the first turning true flips false to true and raises the event.
            // The second then turning true keeps the flag true and raises nothing.
            if (_hasChanges == value)
            {
                return;
            }

            _hasChanges = value;
            HasChangesChanged.Raise();
        }
    }

    public event Action? HasChangesChanged;

    protected void OnHasChangesChanged()
    {
        HasChanges = Providers.Any(p => p.HasChanges);
    }

    /// <summary>
    /// Unsubscribes from every provider currently in the list; the flag keeps its last value.
    /// </summary>
    public void Dispose()
    {
        foreach (var provider in Providers)
        {
            provider.HasChangesChanged -= OnHasChangesChanged;
        }
    }
}

public class VariableHasChangesAggregator : HasChangesAggregator, IVariableHasChangesAggregator
{
    public VariableHasChangesAggregator(IEnumerable<IHasChangesProvider> providers) : base(providers)
    {
    }

    /// <summary>
    /// Adding or removing a provider recomputes HasChanges at once.
    /// </summary>
    public void Add(IHasChangesProvider provider)
    {
        provider.HasChangesChanged += OnHasChangesChanged;
        Providers.Add(provider);
        // Recomputes at once, so a provider that already has changes sets the flag without waiting
        // for its next notification.
        OnHasChangesChanged();
    }

    public void AddRange(IEnumerable<IHasChangesProvider> providers)
    {
        foreach (var provider in providers)
        {
            Add(provider);
        }
    }

    public void Remove(IHasChangesProvider provider)
    {
        provider.HasChangesChanged -= OnHasChangesChanged;
        // Removes one subscription and one list entry. A provider added twice is still listed and
        // subscribed once afterwards.
        Providers.Remove(provider);
        OnHasChangesChanged();
    }
}
