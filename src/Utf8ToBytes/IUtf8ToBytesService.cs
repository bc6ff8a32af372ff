namespace Core.Tools.Utf8ToBytes;

/// <summary>
/// Converts a string into its UTF-8 byte array.
/// </summary>
public interface IUtf8ToBytesService
{
    byte[] GetBytes(string input);
}
