/*
 * Short string labels that classify threads as main, UI, pool or other; the pool and other kinds
 * are split by whether the thread has a name.
 */
namespace Core.Tools.Application.Instrumentation.Log;

public static class ThreadNames
{
    public const string MainThread = "MT";
    public const string UIThread = "UI";
    public const string ThreadPoolNamedThread = "TP";
    public const string ThreadPoolUnnamedThread = "TP?";
    public const string UnknownNamedThread = "NT";
    public const string UnknownUnnamedThread = "??";
}
