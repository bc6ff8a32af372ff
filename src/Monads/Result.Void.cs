/*
 * Non-generic result type whose only case here, Ok, carries no value.
 */
namespace Core.Tools.Monads
{
    public abstract record Result;
    
    public sealed record Ok : Result;
}
