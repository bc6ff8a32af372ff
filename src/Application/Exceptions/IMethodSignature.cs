/*
 * A parsed stack-frame method: its name plus the list of parameter texts.
 */
namespace Core.Tools.Application.Exceptions;

public interface IMethodSignature
{
    string Name { get; }
    IList<string> Parameters { get; }
}
