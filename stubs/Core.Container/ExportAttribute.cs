// Stand-in for the maker's own DI attribute library (Core.Container), which no registry serves.
// It only keeps what the library's [Export] attributes give it; the wiring itself is done by
// StrongInject through GeneratedAssemblyModule.
namespace Core.Container;

public enum InstanceKind
{
    Singleton,
    SingleInstance,
    InstancePerContainer,
    Transient
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class ExportAttribute : Attribute
{
    public ExportAttribute(InstanceKind instanceKind, params Type[] contractTypes)
    {
        InstanceKind = instanceKind;
        ContractTypes = contractTypes;
    }

    public ExportAttribute(Type contractType) : this(InstanceKind.Singleton, contractType)
    {
    }

    public ExportAttribute(Type contractType, InstanceKind instanceKind) : this(instanceKind, contractType)
    {
    }

    public InstanceKind InstanceKind { get; }
    public Type[] ContractTypes { get; }
}
