/*
 * Read-only view of whether full logging is enabled, for code that only checks it.
 */
namespace Core.Tools.Application.Configuration;

public interface IVerboseLoggingProvider
{
    bool IsFullLogEnabled { get; }
}
