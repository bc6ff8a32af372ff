/*
 * Generic result type: Ok wraps a value of T, and Error carries nothing.
 */
namespace Core.Tools.Monads
{
    public abstract record Result<T>;

    public sealed record Ok<T>(T Value) : Result<T>;

    public sealed record Error<T> : Result<T>;
}
