// ReSharper disable UnusedType.Global

namespace Core.Tools.Threading.SafeFields.ChangesTracking;

/// <summary>
/// Builds aggregators over has-changes providers. Create gives a fixed set of providers, while
/// CreateVariable returns an aggregator to which providers can be added or from which they can be
/// removed later.
/// </summary>
public interface IHasChangesAggregatorFactory
{
    IHasChangesAggregator Create(params IHasChangesProvider[] providers);
    IHasChangesAggregator Create(IEnumerable<IHasChangesProvider> providers);
    IVariableHasChangesAggregator CreateVariable(IEnumerable<IHasChangesProvider> providers);
    IVariableHasChangesAggregator CreateVariable(params IHasChangesProvider[] providers);
}
