/*
 * An aggregator whose set of providers can grow or shrink through Add, Remove and AddRange after
 * it is created.
 */
namespace Core.Tools.Threading.SafeFields.ChangesTracking;

public interface IVariableHasChangesAggregator : IHasChangesAggregator
{
    void Add(IHasChangesProvider provider);
    void Remove(IHasChangesProvider provider);
    void AddRange(IEnumerable<IHasChangesProvider> providers);
}
