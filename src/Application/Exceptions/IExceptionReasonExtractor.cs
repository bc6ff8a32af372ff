/*
 * Contract for turning an exception into a short textual reason.
 */
namespace Core.Tools.Application.Exceptions;

public interface IExceptionReasonExtractor
{
    string GetReason(Exception exception);
}
