/*
 * Decides whether the calling thread is valid for a thread check.
 */
namespace Core.Tools.Threading.Asserts;

public interface ICheckThreadStrategy
{
    bool IsCurrentThreadValid();
}
