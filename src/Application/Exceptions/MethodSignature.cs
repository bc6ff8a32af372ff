/*
 * Immutable pair of a method name and its parameter list, stored exactly as given; ToString
 * renders it for reading as "Name, Parameters: (a, b)".
 */
namespace Core.Tools.Application.Exceptions;

public class MethodSignature : IMethodSignature
{
    public MethodSignature(string name, IList<string> parameters)
    {
        Name = name;
        Parameters = parameters;
    }

    public string Name { get; }
    public IList<string> Parameters { get; }

    public override string ToString()
    {
        return Name + ", Parameters: (" + string.Join(", ", Parameters) + ")";
    }
}
