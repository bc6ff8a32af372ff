/*
 * Contract for reducing an exception to a hash code returned as a string.
 */
namespace Core.Tools.Application.Exceptions;

public interface IHashCodeCalculator
{
    string CalculateHashCode(Exception exception);
}
