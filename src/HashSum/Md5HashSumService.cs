/*
 * Computes the MD5 digest of a byte array and returns it as uppercase hexadecimal, two characters
 * per byte, so the result is always 32 characters long.
 */
using System.Security.Cryptography;
using System.Text;
using Core.Container;

namespace Core.Tools.HashSum;

[Export(InstanceKind.Singleton, new [] { typeof(IMd5HashSumService) })]
public class Md5HashSumService : IMd5HashSumService
{
    public string ComputeHash(byte[] input)
    {
        using var md5 = MD5.Create();
        var hash = md5.ComputeHash(input);

        var sb = new StringBuilder();
        foreach (var b in hash)
            sb.Append(b.ToString("X2"));
        return sb.ToString();
    }
}
