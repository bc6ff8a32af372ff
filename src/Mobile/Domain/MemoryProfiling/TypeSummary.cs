/*
 * Pairs a type with a count of live instances and their distinct creation stack traces; the
 * two-argument constructor supplies a shared empty array, so StackTraces is not null there.
 */
namespace Mobile.Domain.MemoryProfiling;

public class TypeSummary
{
    private static readonly string[] _emptyStackTrace = Array.Empty<string>();

    public TypeSummary(Type type, int count, string[] stackTraces)
    {
        Type = type;
        Count = count;
        StackTraces = stackTraces;
    }

    public TypeSummary(Type type, int count)
        : this(type, count, _emptyStackTrace)
    {
    }

    public Type Type { get; }

    public string[] StackTraces { get; }

    public int Count { get; }
}
