/*
 * Computes an MD5 hash of a byte array and returns it as a string.
 */
namespace Core.Tools.HashSum;

public interface IMd5HashSumService
{
    string ComputeHash(byte[] input);
}
