/*
 * Contravariant allow-check, so a list for a base type can serve derived types.
 */
namespace Core.Tools.Security;

public interface IWhiteList<in T>
{
    bool IsAllowed(T payloadType);
}
