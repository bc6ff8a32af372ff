/*
 * Gzip-compresses and decompresses whole byte arrays in memory by copying through a GZipStream
 * layered over MemoryStreams; the container registers it as transient.
 */
using System.IO;
using System.IO.Compression;
using Core.Container;

namespace Core.Tools.Compression;

[Export(InstanceKind.Transient, typeof(IGZipCompressionService))]
public class GZipCompressionService : IGZipCompressionService
{
    public byte[] Decompress(byte[] bytes)
    {
        using(var compressStream = new MemoryStream(bytes))
        using (var gzipStream = new GZipStream(compressStream, CompressionMode.Decompress))
        using (var resultStream = new MemoryStream())
        {
            gzipStream.CopyTo(resultStream);
            return resultStream.ToArray();
        }
    }
    
    public byte[] Compress(byte[] bytes)
    {
        using var compressedStream = new MemoryStream();
        using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress))
        using (var inputStream = new MemoryStream(bytes))
        {
            inputStream.CopyTo(zipStream);
        }
        // The GZipStream is disposed before this point, so its final block has been written; that
        // disposal also closes compressedStream, but MemoryStream.ToArray still works on a closed
        // stream.
        return compressedStream.ToArray();
    }
}
