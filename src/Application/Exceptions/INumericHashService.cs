/*
 * Contract for computing an exception's hash code as a numeric string.
 */
namespace Core.Tools.Application.Exceptions;

public interface INumericHashService
{
    string CalculateHashCode(Exception exception);
}
