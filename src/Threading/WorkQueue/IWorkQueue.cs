/*
 * A work queue in which ExecuteNext runs the next item.
 */
namespace Core.Tools.Threading.WorkQueue;

public interface IWorkQueue
{
    void ExecuteNext();
}
