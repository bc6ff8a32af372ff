/*
 * Holds one full-logging flag, exported as a single singleton under both the read-only and the
 * read-write interface, so a change through one is seen through the other.
 */
using Core.Container;

namespace Core.Tools.Application.Configuration;

[Export(InstanceKind.Singleton, typeof(IVerboseLoggingProvider), typeof(IVerboseLoggingService))]
public class VerboseLoggingService : IVerboseLoggingProvider, IVerboseLoggingService
{
    public bool IsFullLogEnabled { get; set; }
}
