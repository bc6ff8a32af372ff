/*
 * Creates new Guids, either as values or as strings with or without hyphens.
 */
namespace Core.Tools.Guid;

public interface IGuidService
{
    string CreateNewGuidString();
    string CreateNewGuidStringWithoutHyphens();
    global::System.Guid CreateNewGuid();
}
