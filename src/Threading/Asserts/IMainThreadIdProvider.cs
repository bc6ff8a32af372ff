/*
 * Reports the main thread's id as a nullable int, for comparison with current thread ids.
 */
namespace Core.Tools.Threading.Asserts;

public interface IMainThreadIdProvider
{
    int? MainThreadId { get; }
}
