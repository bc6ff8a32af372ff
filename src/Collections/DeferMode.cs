namespace Core.Tools.Collections;

/// <summary>
/// Choices for deferring collection work: never defer, always defer, or defer if many.
/// </summary>
public enum DeferMode
{
    NoDefer,
    AlwaysDefer,
    DeferIfMany
}
