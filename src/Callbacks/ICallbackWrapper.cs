/*
 * Delivers an untyped response object to a wrapped callback.
 */
namespace Core.Tools.Callbacks;

public interface ICallbackWrapper
{
    void Invoke(object response);
}
