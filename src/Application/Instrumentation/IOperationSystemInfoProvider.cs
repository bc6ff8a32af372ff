/*
 * Supplies a single string describing the operating system.
 */
namespace Core.Tools.Application.Instrumentation;

public interface IOperationSystemInfoProvider
{
    string OperationSystemInfo { get; }
}
