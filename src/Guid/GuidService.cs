/*
 * Issues new random GUIDs through IGuidService, either as a System.Guid, in the default hyphenated
 * string form, or as 32 hex digits without hyphens via the "N" format.
 */
using Core.Container;

namespace Core.Tools.Guid;

[Export(InstanceKind.Singleton, new[] { typeof(IGuidService) })]
public class GuidService : IGuidService
{
    public string CreateNewGuidString()
    {
        return global::System.Guid.NewGuid().ToString();
    }

    public string CreateNewGuidStringWithoutHyphens()
    {
        return global::System.Guid.NewGuid().ToString("N");
    }

    public global::System.Guid CreateNewGuid()
    {
        return global::System.Guid.NewGuid();
    }
}
