/*
 * Categories for performance measures: unspecified, root, UI work and bootstrap.
 */
namespace Core.Tools.Application.Instrumentation.Performance;

public enum PerformanceEventKind
{
    Unspecified,
    Root,
    UI,
    Bootstrap
}
