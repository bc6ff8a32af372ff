/*
 * Reports the current thread's id as a nullable int.
 */
namespace Core.Tools.Threading.Asserts;

public interface ICurrentThreadIdProvider
{
    int? CurrentThreadId { get; }
}
