/*
 * Read-write view of the full-logging flag, so callers can switch verbose logging on or off.
 */
namespace Core.Tools.Application.Configuration;

public interface IVerboseLoggingService
{
    bool IsFullLogEnabled { get; set; }
}
