/*
 * Delivers an untyped response object to a callback, together with a command identifier string.
 */
namespace Core.Tools.Callbacks;

public interface ICallbackWithCmdIdWrapper
{
    void Invoke(object response, string cmdId);
}
