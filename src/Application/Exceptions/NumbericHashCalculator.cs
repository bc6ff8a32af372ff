/*
 * Static helpers that hash a string to a uint and pack two hashes into one number of at most eight
 * decimal digits.
 */
namespace Core.Tools.Application.Exceptions;

public static class NumbericHashCalculator
{
    public static uint CalculateHash(string customString)
    {
        uint hash = 1;
        foreach (var x in customString)
        {
            // Precedence makes this (hash * 397) ^ x; unchecked lets the multiply wrap instead of
            // throwing in a checked context.
            hash = unchecked(hash * 397 ^ x);
        }

        return hash;
    }
    
    public static uint CompositeHash(uint leftHash, uint rightHash)
    {
        const uint HashAspectSize = 10000;
        var leftHashReduced = leftHash % HashAspectSize;
        var rightHashReduced = rightHash % HashAspectSize;
        // Keeps the last four decimal digits of each hash: 123456 and 987654 give 3456 and 7654,
        // packed as 34567654, so the result never exceeds 99999999.
        return leftHashReduced * HashAspectSize + rightHashReduced;
    }
}
