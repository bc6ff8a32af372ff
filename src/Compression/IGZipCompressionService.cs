namespace Core.Tools.Compression;

/// <summary>
/// Converts whole byte arrays to and from GZip-compressed form.
/// </summary>
public interface IGZipCompressionService
{
    byte[] Decompress(byte[] bytes);
    byte[] Compress(byte[] bytes);
}
