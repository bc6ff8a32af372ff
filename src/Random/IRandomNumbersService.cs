/*
 * Draws random numbers within inclusive bounds for int, long and decimal; a parameterless overload
 * returns a long.
 */
namespace Core.Tools.Random;

public interface IRandomNumbersService
{
    int GetNumberInclusive(int from, int to);
    long GetNumberInclusive(long from, long to);
    decimal GetNumberInclusive(decimal from, decimal to);
    long GetNumberInclusive();
}
