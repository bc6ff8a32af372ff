/*
 * Declares Error as a sealed record that derives from Result and adds no members.
 */
using Core.Tools.Monads;

namespace Core.Tools.Tasks;

public sealed record Error : Result
{
}
